// The menu scene (build index 0, Scenes.Menu), built in code as Unity would load it from its scene file: the
// persistent managers (DataBase first, Languages, SetResolution), the camera, the root "StartMenu" canvas with its
// panels and dialogs, the settings, inventory, store, help and region menus, LAN discovery, the master-server
// connection and the lobby manager. Controls are wired to their handlers and bound under "Type.Method [value]".
// Handlers taking a button (StoreMenu.Gun, HelpMenu.*Button, LobbyPlayer.LobbyPlayerChangeState) are bound
// "Type.Method ButtonName"; inventory items are bound "InventoryItem.EquipItem|BuyItem|WatchAdsRequest ItemName".
using System;
using System.Collections.Generic;
using Barebones.MasterServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class MenuScene
    {
        // Languages: the indices the code shows a player, in plain words (English, Chinese). The others are "Text N".
        // 0-18 and 23-29 are this scene's own labels and messages (LanguageSwitch).
        static readonly Dictionary<int, string[]> words = new Dictionary<int, string[]>
        {
            { 0, new[] { "Start Game", "开始游戏" } },
            { 1, new[] { "Multiplayer", "多人游戏" } },
            { 2, new[] { "Inventory", "物品" } },
            { 3, new[] { "Settings", "设置" } },
            { 4, new[] { "About", "关于" } },
            { 5, new[] { "Exit the game?", "退出游戏？" } },
            { 6, new[] { "Create Game", "创建游戏" } },
            { 7, new[] { "Join Game", "加入游戏" } },
            { 8, new[] { "Searching for games...", "正在搜索游戏..." } },
            { 9, new[] { "No game found", "没有找到游戏" } },
            { 10, new[] { "The game's version does not match", "游戏版本不一致" } },
            { 11, new[] { "Failed to start the game", "游戏启动失败" } },
            { 12, new[] { "Store", "商店" } },
            { 13, new[] { "Help", "帮助" } },
            { 14, new[] { "Region", "区域" } },
            { 15, new[] { "Back", "返回" } },
            { 16, new[] { "Yes", "是" } },
            { 17, new[] { "No", "否" } },
            { 18, new[] { "Loading...", "加载中..." } },
            { 19, new[] { "Auto fire: ", "自动射击：" } },
            { 21, new[] { "On", "开" } },
            { 22, new[] { "Off", "关" } },
            { 23, new[] { "A higher graphics level may slow the game down", "更高的画质可能使游戏变慢" } },
            { 24, new[] { "Watch an ad to try this item?", "观看广告试用此物品？" } },
            { 25, new[] { "Item unlocked for this session", "本次游戏已解锁此物品" } },
            { 26, new[] { "No ad could be shown", "无法播放广告" } },
            { 27, new[] { "Not enough money", "金钱不足" } },
            { 28, new[] { "Select a weapon first", "请先选择武器" } },
            { 29, new[] { "Bought: see your stored weapons", "购买成功：请查看库存武器" } },
            { 86, new[] { "Victory", "胜利" } },
            { 87, new[] { "Defeat", "失败" } },
            { 93, new[] { "Sandbox", "沙盒" } },
            { 94, new[] { "Survival", "生存" } },
            { 96, new[] { "CheckPoint", "检查点" } },
            { 107, new[] { "Nightmare", "噩梦" } },
            { 116, new[] { "Easy", "简单" } },
            { 117, new[] { "Hard", "困难" } },
            { 118, new[] { "Isolated", "Isolated" } },
            { 119, new[] { "Cache", "Cache" } },
            { 120, new[] { "SandStorm", "SandStorm" } },
            { 121, new[] { "Village", "Village" } },
            { 122, new[] { "Checkpoint captured", "检查点已占领" } },
            { 128, new[] { "Nothing to delete here", "这里没有可删除的单位" } },
            { 129, new[] { "Units reached the maximum", "单位数量已达上限" } },
            { 130, new[] { "No soldiers left", "没有剩余的士兵" } },
            { 131, new[] { "No zombies left", "没有剩余的僵尸" } },
            { 134, new[] { "Waiting for the server to restart the round", "等待服务器重新开始本回合" } },
            { 135, new[] { "Waiting for the host to restart the round", "等待主机重新开始本回合" } },
            { 147, new[] { "Equip", "装备" } },
            { 148, new[] { "Equipped", "已装备" } },
            { 150, new[] { "Owned", "已拥有" } },
            { 152, new[] { "Perk of the Military", "军队特长" } },
            { 154, new[] { "Perk of the SWAT", "特警特长" } },
            { 156, new[] { "Perk of the Mercenary", "雇佣兵特长" } },
            { 158, new[] { "Perk of the North", "北方特长" } },
            { 160, new[] { "Perk of the Delta Force", "三角洲特长" } },
            { 162, new[] { "Perk of the Elite", "精英特长" } },
            { 196, new[] { "DeadBlock", "DeadBlock" } },
            { 197, new[] { "Bunker", "Bunker" } },
            { 211, new[] { "Peak", "Peak" } },
            { 217, new[] { "Metro", "Metro" } },
            { 219, new[] { "Infection", "感染" } },
            { 220, new[] { "The gate has fallen, fall back!", "大门已失守，撤退！" } },
            { 221, new[] { "Parking", "Parking" } },
            { 223, new[] { "Forest", "Forest" } },
            { 224, new[] { "Scoreboard", "记分板" } },
            { 239, new[] { "Hunt", "狩猎" } },
            { 240, new[] { "Office", "Office" } },
        };

        const int TextCount = 241;

        static readonly int[] mapTextIndex = { 118, 119, 120, 121, 196, 197, 211, 217, 221, 223, 240 };
        static readonly int[] modeTextIndex = { 96, 94, 219, 239, 93 };
        static readonly int[] difficultyTextIndex = { 116, 117, 107 };
        static readonly string[] modes = { "CheckPoint", "Survival", "Infection", "Hunt", "Sandbox" };
        static readonly string[] objectives =
        {
            "Capture every checkpoint",
            "Survive the waves",
            "Survive, or infect every soldier",
            "Hunt the zombies down",
            "Play by your own rules",
        };

        public static void Build()
        {
            // Persistent managers: DataBase first (other Awakes read it), then the texts and the resolution.
            Kit.Add<DataBase>("DataBase");
            Languages languages = Kit.Add<Languages>("Languages");
            languages.textEnglish = Texts(0);
            languages.textChinese = Texts(1);
            Kit.Add<SetResolution>("SetResolution");

            GameObject cameraObject = Kit.Go("Main Camera", null, new Vector3(0f, 1f, -10f), 0, "MainCamera");
            cameraObject.AddComponent<Camera>();
            ImageEffectManager imageEffects = cameraObject.AddComponent<ImageEffectManager>();
            imageEffects.effects = new Behaviour[0];

            Kit.Add<EventSystem>("EventSystem");

            // The root canvas with the StartMenu.
            GameObject root = Kit.Go("StartMenu");
            root.AddComponent<Canvas>();
            StartMenu startMenu = root.AddComponent<StartMenu>();
            Transform r = root.transform;

            GameObject mainButton = Kit.Go("MainButton", r);
            startMenu.mainButton = mainButton;
            Label(Btn("StartGameButton", mainButton.transform, "StartMenu.StartGameButton", startMenu.StartGameButton), 0);
            Label(Btn("MultiplayerButton", mainButton.transform, "StartMenu.MultiplayerButton", startMenu.MultiplayerButton), 1);
            Button inventoryButton = Btn("InventoryButton", mainButton.transform, "StartMenu.InventoryMenu 1", () => startMenu.InventoryMenu(true), "StartMenu.InventoryMenu true");
            Label(inventoryButton, 2);
            Button rateButton = Btn("RateButton", mainButton.transform, "StartMenu.RateGame", startMenu.RateGame);
            rateButton.gameObject.AddComponent<HideInPC>();
            Btn("PrivacyButton", mainButton.transform, "StartMenu.OpenPrivacyPolicy", startMenu.OpenPrivacyPolicy);
            Kit.Text("EscHint", mainButton.transform, "Press Esc to quit").gameObject.AddComponent<HideInMoblie>();

            GameObject startGameButton = Kit.Go("StartGameMenu", r, false);
            startMenu.startGameButton = startGameButton;
            Label(Btn("CreateButton", startGameButton.transform, "StartMenu.CreatGame", startMenu.CreatGame), 6);
            Label(Btn("JoinButton", startGameButton.transform, "StartMenu.JoinGame", startMenu.JoinGame), 7);
            Label(Btn("BackButton", startGameButton.transform, "StartMenu.GameBack", startMenu.GameBack), 15);

            // The new game panel: map, mode, difficulty and solo pickers.
            GameObject startMenu1 = Kit.Go("StartMenu1", r, false);
            startMenu.startMenu1 = startMenu1;
            Transform s1 = startMenu1.transform;
            Switch(Kit.Dropdown("Map", s1, "StartMenu.ChangeMap", startMenu.ChangeMap, Scenes.Maps).gameObject, mapTextIndex);
            GameObject mapImages = Kit.Go("MapImages", s1);
            startMenu.mapImages = new GameObject[Scenes.Maps.Length];
            for (int i = 0; i < Scenes.Maps.Length; i++)
            {
                startMenu.mapImages[i] = Kit.Image(Scenes.Maps[i], mapImages.transform, i == 0).gameObject;
            }
            Switch(Kit.Dropdown("Mode", s1, "StartMenu.ChangeMode", startMenu.ChangeMode, modes).gameObject, modeTextIndex);
            GameObject objectiveList = Kit.Go("Objectives", s1);
            startMenu.objectives = new GameObject[modes.Length];
            for (int i = 0; i < modes.Length; i++)
            {
                Text objective = Kit.Text(modes[i], objectiveList.transform, objectives[i]);
                objective.gameObject.SetActive(i == 0);
                startMenu.objectives[i] = objective.gameObject;
            }
            Switch(Kit.Dropdown("Difficulty", s1, "StartMenu.ChangeDifficulty", startMenu.ChangeDifficulty, "Easy", "Hard", "Nightmare").gameObject, difficultyTextIndex);
            Dropdown solo = Kit.Dropdown("Solo", s1, "StartMenu.SoloMode", startMenu.SoloMode, "Multiplayer", "Solo");
            solo.gameObject.AddComponent<FeatureLimit>();
            Label(Btn("StartButton", s1, "StartMenu.StartGame", startMenu.StartGame), 0);
            Label(Btn("BackButton", s1, "StartMenu.GameBack", startMenu.GameBack), 15);

            // The LAN search and the dialogs (each dialog sits in the shared dim panel "SureWin").
            GameObject searching = Kit.Go("Searching", r, false);
            startMenu.searching = searching;
            Switch(Kit.Text("Text", searching.transform).gameObject, 8);
            Label(Btn("StopButton", searching.transform, "StartMenu.StopSearching", startMenu.StopSearching), 15);

            GameObject sureWin = Kit.Go("SureWin", r, false);
            startMenu.sureWin = sureWin;
            startMenu.joinWin = Dialog("JoinWin", sureWin.transform, 9, "StartMenu.JoinFailed", startMenu.JoinFailed);
            // Its OK also ends the search (StopSearching closes this dialog too), so the main buttons come back.
            startMenu.joinWin.transform.Find("OkButton").GetComponent<Button>().onClick.AddListener(startMenu.StopSearching);
            startMenu.joinWinV = Dialog("JoinWinV", sureWin.transform, 10, "StartMenu.JoinFailedV", startMenu.JoinFailedV);
            startMenu.startFailed = Dialog("StartFailed", sureWin.transform, 11, "StartMenu.StartFailed", startMenu.StartFailed);

            GameObject exitUI = Kit.Go("ExitUI", r, false);
            startMenu.exitUI = exitUI;
            Switch(Kit.Text("Text", exitUI.transform).gameObject, 5);
            Label(Btn("BackButton", exitUI.transform, "StartMenu.ExitBack", startMenu.ExitBack), 17);
            Label(Btn("ExitButton", exitUI.transform, "StartMenu.Exit", startMenu.Exit), 16);

            // The lobby's four player slots (LobbyPlayer reads each one's PlayerUIState and child "Text").
            GameObject gameList = Kit.Go("GameList", r, false);
            startMenu.gameList = gameList;
            startMenu.player = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                Button slot = null;
                string slotName = "Player" + (i + 1);
                slot = Btn(slotName, gameList.transform, "LobbyPlayer.LobbyPlayerChangeState " + slotName, () => ChangeLobbySlot(slot.gameObject));
                slot.transform.Find("Text").GetComponent<Text>().text = " Empty";
                PlayerUIState state = slot.gameObject.AddComponent<PlayerUIState>();
                state.commander = i < 2;
                state.human = i != 1;
                startMenu.player[i] = slot.gameObject;
            }

            startMenu.startMenu2 = Kit.Go("StartMenu2", r, false);
            startMenu.onlineLoading = Kit.Go("OnlineLoading", r, false);
            startMenu.mainMenu = Kit.Add<MainMenu>("OnlineMenu", r, false);

            GameObject fps = Kit.Go("Fps", r);
            FpsDisplay fpsDisplay = fps.AddComponent<FpsDisplay>();
            fpsDisplay.ui = Kit.Text("FpsText", fps.transform, "0").gameObject;

            // Settings.
            SettingMenu settingMenu = Kit.Add<SettingMenu>("SettingMenu", r);
            Transform st = settingMenu.transform;
            settingMenu.mainButton = mainButton;
            settingMenu.sureWin = sureWin;
            settingMenu.fpsUI = fps;
            Label(Btn("SettingButton", mainButton.transform, "SettingMenu.TurnOnTheSettingMenu", settingMenu.TurnOnTheSettingMenu), 3);
            Label(Btn("AboutButton", mainButton.transform, "SettingMenu.TurnOnTheAboutMenu", settingMenu.TurnOnTheAboutMenu), 4);
            GameObject settingPanel = Kit.Go("SettingPanel", st, false);
            settingPanel.AddComponent<CanvasGroup>();
            settingMenu.settingMenu = settingPanel;
            Transform sp = settingPanel.transform;
            settingMenu.autoFire = Pair(sp, "AutoFire", settingMenu.AutoFire);
            settingMenu.sound = Pair(sp, "Sound", settingMenu.Sound);
            settingMenu.showFps = Pair(sp, "ShowFps", settingMenu.ShowFps);
            settingMenu.bloody = Pair(sp, "Bloody", settingMenu.Bloody);
            settingMenu.dropDownButton = Kit.SetQuiet(Kit.Dropdown("Graphics", sp, "SettingMenu.ChangeGraphics", settingMenu.ChangeGraphics, "Low", "Medium", "High", "Ultra"), 1);
            settingMenu.sensitivityUI = Kit.Slider("Sensitivity", sp, "SettingMenu.ChangeSensitivity", v => settingMenu.ChangeSensitivity(), 0.1f, 1f, 0.5f);
            Label(Btn("CloseButton", sp, "SettingMenu.TurnOffTheSettingMenu", settingMenu.TurnOffTheSettingMenu), 15);
            settingMenu.graphicsChangeUI = Dialog("GraphicsChangeUI", sureWin.transform, 23, "SettingMenu.TurnOffGraphicsChangeUI", settingMenu.TurnOffGraphicsChangeUI);

            // Inventory: panels by item type, items owned by level or purchase, ad trials.
            GameObject inventory = Kit.Go("InventoryMenu", r, false);
            startMenu.inventoryMenu = inventory;
            InventoryMenu inventoryMenu = inventory.AddComponent<InventoryMenu>();
            Transform it = inventory.transform;
            Btn("CharacterTab", it, "InventoryMenu.ShowCharacterPanel", inventoryMenu.ShowCharacterPanel);
            Btn("EquipmentTab", it, "InventoryMenu.ShowEquipmentPanel", inventoryMenu.ShowEquipmentPanel);
            Btn("TracerTab", it, "InventoryMenu.ShowTracerPanel", inventoryMenu.ShowTracerPanel);
            Btn("OtherTab", it, "InventoryMenu.ShowOtherPanel", inventoryMenu.ShowOtherPanel);
            Label(Btn("CloseButton", it, "StartMenu.InventoryMenu 0", () => startMenu.InventoryMenu(false), "StartMenu.InventoryMenu false"), 15);
            inventoryMenu.characterPanel = Kit.Go("CharacterPanel", it);
            inventoryMenu.equipmentPanel = Kit.Go("EquipmentPanel", it, false);
            inventoryMenu.tracerPanel = Kit.Go("TracerPanel", it, false);
            inventoryMenu.otherPanel = Kit.Go("OtherPanel", it, false);
            Transform character = inventoryMenu.characterPanel.transform;
            Item(character, "Soldiers", DataBase.ItemType.Character, 0, InventoryItem.IapItemInfo.None, 1);
            Item(character, "Military", DataBase.ItemType.Character, 1, InventoryItem.IapItemInfo.None, 5);
            Item(character, "EliteSkin", DataBase.ItemType.Character, 6, InventoryItem.IapItemInfo.Elite, 1);
            Transform equipment = inventoryMenu.equipmentPanel.transform;
            Item(equipment, "NoGrenade", DataBase.ItemType.Equipment, 0, InventoryItem.IapItemInfo.None, 1);
            Item(equipment, "FragGrenade", DataBase.ItemType.Equipment, 1, InventoryItem.IapItemInfo.Frag, 1);
            Item(equipment, "IncendiaryGrenade", DataBase.ItemType.Equipment, 2, InventoryItem.IapItemInfo.Incendiary, 1);
            Transform tracer = inventoryMenu.tracerPanel.transform;
            Item(tracer, "DefaultTracer", DataBase.ItemType.Tracer, 0, InventoryItem.IapItemInfo.None, 1);
            Item(tracer, "YellowTracer", DataBase.ItemType.Tracer, 1, InventoryItem.IapItemInfo.None, 5);
            Item(tracer, "DeluxTracer", DataBase.ItemType.Tracer, 5, InventoryItem.IapItemInfo.DeluxTracer, 1);
            Item(inventoryMenu.otherPanel.transform, "AllFeatures", DataBase.ItemType.Other, 0, InventoryItem.IapItemInfo.AllFeatures, 1);

            // The inventory button pulses while an ad is ready; opening the inventory stops it.
            inventoryButton.gameObject.AddComponent<Outline>().effectColor = new Color(1f, 0.41f, 0.09f, 0f);
            InventoryHighlight highlight = inventoryButton.gameObject.AddComponent<InventoryHighlight>();
            inventoryButton.onClick.AddListener(highlight.DisableHighlight);
            Ui.Bind("InventoryHighlight.DisableHighlight", inventoryButton);

            AdsManager ads = Kit.Add<AdsManager>("AdsManager", r);
            ads.sureWin = sureWin;
            ads.adsRemind = Kit.Go("AdsRemind", sureWin.transform, false);
            Switch(Kit.Text("Text", ads.adsRemind.transform).gameObject, 24);
            Label(Btn("WatchButton", ads.adsRemind.transform, "AdsManager.StartAds", ads.StartAds), 16);
            Label(Btn("CancelButton", ads.adsRemind.transform, "AdsManager.DisableAdsUI", ads.DisableAdsUI), 17);
            ads.adsFinished = Dialog("AdsFinished", sureWin.transform, 25, "AdsManager.DisableAdsUI", ads.DisableAdsUI);
            ads.adsFailed = Dialog("AdsFailed", sureWin.transform, 26, "AdsManager.DisableAdsUI", ads.DisableAdsUI);

            Kit.Add<Purchaser>("Purchaser", r);

            // The weapon store and the stock it sells into.
            BuildStore(r);

            // Help (the about menu): four tabs keyed on the button names.
            GameObject help = Kit.Go("HelpMenu", r, false);
            settingMenu.aboutMenu = help;
            HelpMenu helpMenu = help.AddComponent<HelpMenu>();
            Transform ht = help.transform;
            Button aboutTab = Btn("About", ht, "HelpMenu.AboutButton About", null);
            aboutTab.onClick.AddListener(() => helpMenu.AboutButton(aboutTab.gameObject));
            Button mainMenuTab = Btn("MainMenu", ht, "HelpMenu.MainMenuButton MainMenu", null);
            mainMenuTab.onClick.AddListener(() => helpMenu.MainMenuButton(mainMenuTab.gameObject));
            Button commanderTab = Btn("Commander", ht, "HelpMenu.CommanderButton Commander", null);
            commanderTab.onClick.AddListener(() => helpMenu.CommanderButton(commanderTab.gameObject));
            Button mercenaryTab = Btn("Mercenary", ht, "HelpMenu.MercenaryButton Mercenary", null);
            mercenaryTab.onClick.AddListener(() => helpMenu.MercenaryButton(mercenaryTab.gameObject));
            helpMenu.lastButton = aboutTab.gameObject;
            ColorBlock selected = aboutTab.colors;
            selected.normalColor = new Color(1f, 0.41f, 0.09f, 1f);
            selected.highlightedColor = selected.normalColor;
            aboutTab.colors = selected;
            helpMenu.about = Kit.Go("AboutPanel", ht);
            GameObject english = Kit.Go("English", helpMenu.about.transform);
            Kit.Text("Text", english.transform, "A zombie squad game. Lead soldiers, hold the checkpoints, survive the waves.");
            GameObject chinese = Kit.Go("Chinese", helpMenu.about.transform, false);
            Kit.Text("Text", chinese.transform, "僵尸小队游戏。带领士兵，守住检查点，坚持到最后一波。");
            LanguageSwitch aboutSwitch = helpMenu.about.AddComponent<LanguageSwitch>();
            aboutSwitch.textIndex = new int[0];
            aboutSwitch.scrollRectText = new[] { english, chinese };
            helpMenu.mainMenu = Panel("MainMenuPanel", ht, "Start Game hosts a game on this machine; Join Game finds one on the local network.");
            helpMenu.commander = Panel("CommanderPanel", ht, "The commander sends squads and places obstacles.");
            helpMenu.mercenary = Panel("MercenaryPanel", ht, "A mercenary takes over a soldier and fights with the chosen weapons.");
            Label(Btn("CloseButton", ht, "SettingMenu.TurnOffTheAboutMenu", settingMenu.TurnOffTheAboutMenu), 15);

            // Regions of the master server, all on this machine.
            GameObject regionMenu = Kit.Go("RegionMenu", r);
            startMenu.regionMenu = regionMenu;
            RegionUI regionUI = regionMenu.AddComponent<RegionUI>();
            regionUI.regionsName = new[] { "Asia", "Europe", "America" };
            regionUI.regionsIP = new[] { "127.0.0.1", "127.0.0.1", "127.0.0.1" };
            regionUI.title = Kit.Text("Title", regionMenu.transform, "Region");
            for (int i = 0; i < regionUI.regionsName.Length; i++)
            {
                int index = i;
                Btn(regionUI.regionsName[i], regionMenu.transform, "RegionUI.SwitchServer " + i, () => regionUI.SwitchServer(index));
            }
            Dropdown regionPicker = Kit.Add<Dropdown>("RegionPicker", regionMenu.transform);
            foreach (string region in regionUI.regionsName)
            {
                regionPicker.options.Add(new Dropdown.OptionData(region));
            }
            regionPicker.onValueChanged.AddListener(regionUI.ChangeRegion);
            Ui.Bind("RegionUI.ChangeRegion", regionPicker);

            // The loading card (filled by StartMenu.Start) and the fade-in from black over everything.
            GameObject loading = Kit.Image("Loading", r, false).gameObject;
            startMenu.loading = loading;
            Kit.Text("Title", loading.transform);
            Kit.Text("Des", loading.transform);
            Image fade = Kit.Image("FadePanel", r);
            fade.color = Color.black;
            fade.gameObject.AddComponent<StartFadeInEffect>();

            Kit.Add<PingServer>("PingServer");

            ConnectionToMaster connection = Kit.Add<ConnectionToMaster>("ConnectionToMaster");
            connection.ServerIp = "127.0.0.1";

            NetDiscovery discovery = Kit.Add<NetDiscovery>("NetDiscovery");
            discovery.showGUI = false;

            GameObject lobbyObject = Kit.Go("LobbyManager");
            LobbyManager lobby = lobbyObject.AddComponent<LobbyManager>();
            lobby.lobbyScene = Scenes.Menu;
            lobby.playScene = Scenes.Maps[0];
            lobby.maxPlayers = 4;
            GameObject lobbyPlayer = Kit.Prefab("LobbyPlayer");
            lobby.lobbyPlayerPrefab = lobbyPlayer.AddComponent<LobbyPlayer>();
            lobbyObject.AddComponent<ServerLobbyData>();

            // Effects kept only at higher graphics levels.
            GameObject light = Kit.Go("Directional Light");
            light.AddComponent<Light>().shadows = LightShadows.Soft;
            light.AddComponent<GraphicsLevelCtl>().targetGraphics = 2;
            Kit.Go("BackgroundEffects").AddComponent<GraphicsLevelCtl>().targetGraphics = 3;
        }

        static void BuildStore(Transform r)
        {
            GameObject store = Kit.Go("StoreMenu", r);
            StoreMenu storeMenu = store.AddComponent<StoreMenu>();
            Transform t = store.transform;

            // The stats the store shows come from the weapons themselves (prefabs, never in the scene).
            storeMenu.ump45 = Gun("UMP45", 25f, 0.08f, 1, 20, 0.2f, 0, 0f, 30);
            storeMenu.scar = Gun("Scar", 40f, 0.1f, 2, 30, 0.2f, 10, 0.2f, 20);
            storeMenu.awm = Gun("L115A3", 200f, 1.2f, 5, 100, 0.5f, 50, 0.5f, 5);
            storeMenu.m870 = Gun("M870", 30f, 0.8f, 4, 40, 0.3f, 60, 0.4f, 8);
            storeMenu.ak12 = Gun("AK12", 45f, 0.1f, 3, 30, 0.2f, 10, 0.2f, 30);
            storeMenu.spas12 = Gun("SPAS12", 35f, 0.3f, 4, 40, 0.3f, 60, 0.4f, 8);
            storeMenu.m82a1 = Gun("M82A1", 400f, 0.8f, 6, 100, 0.6f, 80, 0.6f, 10);
            storeMenu.m249 = Gun("M249", 35f, 0.07f, 2, 20, 0.2f, 10, 0.2f, 100);
            storeMenu.railGun1 = Gun("Plasma Rifle", 60f, 0.15f, 1, 50, 0.3f, 20, 0.3f, 40);
            storeMenu.railGun2 = Gun("RailGun", 800f, 2f, 2, 100, 1f, 100, 1f, 5);

            string[] names = { "UMP45", "Scar", "L115A3", "M870", "AK12", "SPAS12", "M249", "M82A1", "Plasma Rifle", "RailGun", "Grenade", "InGrenade" };
            float[] costs = { 100f, 200f, 400f, 150f, 220f, 250f, 350f, 500f, 450f, 600f, 50f, 80f };
            GameObject guns = Kit.Go("Guns", t);
            for (int i = 0; i < names.Length; i++)
            {
                Button gun = null;
                gun = Btn(names[i], guns.transform, "StoreMenu.Gun " + names[i], () => storeMenu.Gun(gun.gameObject));
                ColorBlock colors = gun.colors;
                colors.normalColor = new Color(1f, 1f, 1f, 0.12f);
                colors.highlightedColor = colors.normalColor;
                gun.colors = colors;
                GunInfo info = gun.gameObject.AddComponent<GunInfo>();
                info.cost = costs[i];
                info.costUI = Kit.Text("Cost", gun.transform, costs[i] + "C");
            }

            storeMenu.damage = Kit.Text("Damage", t, "---");
            storeMenu.fireRate = Kit.Text("FireRate", t, "---");
            storeMenu.recoil = Kit.Text("Recoil", t, "---");
            storeMenu.stun = Kit.Text("Stun", t, "---");
            storeMenu.knockBack = Kit.Text("KnockBack", t, "---");
            storeMenu.ammo = Kit.Text("Ammo", t, "---");

            storeMenu.slider = Kit.Slider("AmountSlider", t, "StoreMenu.AmountVC", v => storeMenu.AmountVC(), 1f, 10f, 1f);
            storeMenu.slider.wholeNumbers = true;
            storeMenu.amount = Kit.Text("Amount", t, "1");
            storeMenu.total = Kit.Text("Total", t, "0C");
            Btn("BuyButton", t, "StoreMenu.Buy", storeMenu.Buy);

            GameObject sure = Kit.Go("Sure", t, false);
            storeMenu.sure = sure;
            storeMenu.enough = Kit.Go("Enough", sure.transform, false);
            storeMenu.amountSure = Kit.Text("AmountSure", storeMenu.enough.transform);
            storeMenu.totalSure = Kit.Text("TotalSure", storeMenu.enough.transform);
            Label(Btn("NoButton", storeMenu.enough.transform, "StoreMenu.No", storeMenu.No), 17);
            Label(Btn("YesButton", storeMenu.enough.transform, "StoreMenu.Yes", storeMenu.Yes), 16);
            storeMenu.notEnough = Message("NotEnough", sure.transform, 27);
            Btn("OkButton", storeMenu.notEnough.transform, "StoreMenu.No", storeMenu.No);
            storeMenu.selectGun = Message("SelectGun", sure.transform, 28);
            Btn("OkButton", storeMenu.selectGun.transform, "StoreMenu.No", storeMenu.No);
            storeMenu.checkGun = Message("CheckGun", sure.transform, 29);
            Btn("OkButton", storeMenu.checkGun.transform, "StoreMenu.No", storeMenu.No);

            // The military stock: the scene's starting money and one stored entry, with its amount, per weapon the store sells.
            MilitaryMenu military = Kit.Add<MilitaryMenu>("MilitaryMenu", t);
            military.money = 1000f;
            military.moneyV = Kit.Text("Money", military.transform, "1000");
            GameObject stored = Kit.Go("Stored", military.transform);
            military.weaponStored = new GameObject[names.Length];
            military.weaponAmount = new int[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                military.weaponStored[i] = Kit.Go(names[i], stored.transform);
                Kit.Text("Amount", military.weaponStored[i].transform, "0");
            }
            storeMenu.militaryMenu = military;
        }

        // A weapon prefab with plain stats, as the store reads them.
        static Guns Gun(string name, float damage, float fireRate, int recoil, int lagProb, float lagTime, int knockBackProb, float knockBack, int ammo)
        {
            Guns gun = Kit.Prefab(name).AddComponent<Guns>();
            gun.damage = damage;
            gun.fireRate = fireRate;
            gun.recoil = recoil;
            gun.lagProb = lagProb;
            gun.lagTime = lagTime;
            gun.knockBackProb = knockBackProb;
            gun.knockBack = knockBack;
            gun.ammo = ammo;
            return gun;
        }

        // An inventory item: its Equip button (EquipItem; buys when not owned), Trial button (an ad) and, for an
        // in-app item, Buy button. Bound "InventoryItem.EquipItem <name>", "InventoryItem.WatchAdsRequest <name>",
        // "InventoryItem.BuyItem <name>".
        static void Item(Transform panel, string name, DataBase.ItemType type, byte index, InventoryItem.IapItemInfo iap, int minLevel)
        {
            GameObject itemObject = Kit.Go(name, panel);
            Kit.Text("Name", itemObject.transform, name);
            InventoryItem item = itemObject.AddComponent<InventoryItem>();
            item.itemType = type;
            item.itemIndex = index;
            item.iapItemInfo = iap;
            item.minLevel = minLevel;
            item.equipColor = new Color(1f, 1f, 1f, 0.5f);
            item.equippedColor = new Color(1f, 0.41f, 0.09f, 1f);
            item.equipButton = Btn("Equip", itemObject.transform, "InventoryItem.EquipItem " + name, item.EquipItem);
            item.equipText = item.equipButton.transform.Find("Text").GetComponent<Text>();
            item.equipText.text = iap == InventoryItem.IapItemInfo.None ? "Level " + minLevel : "Buy";
            item.trialButton = Btn("Trial", itemObject.transform, "InventoryItem.WatchAdsRequest " + name, item.WatchAdsRequest);
            // Only items a player may lack offer a trial.
            item.trialButton.interactable = !(iap == InventoryItem.IapItemInfo.None && minLevel <= 1);
            if (iap != InventoryItem.IapItemInfo.None)
            {
                Btn("Buy", itemObject.transform, "InventoryItem.BuyItem " + name, item.BuyItem);
            }
        }

        // Two radio toggles, [0] on and [1] off, wired to handler(0) and handler(1).
        static Toggle[] Pair(Transform parent, string name, Action<int> handler)
        {
            return new[]
            {
                Kit.Toggle(name + "On", parent, "SettingMenu." + name + " 0", v => handler(0)),
                Kit.Toggle(name + "Off", parent, "SettingMenu." + name + " 1", v => handler(1)),
            };
        }

        static Button Btn(string name, Transform parent, string handler, UnityAction onClick, params string[] aliases)
        {
            Button button = Kit.Button(name, parent, handler, onClick);
            foreach (string alias in aliases)
            {
                Ui.Bind(alias, button);
            }
            return button;
        }

        // A dialog with its message (in the player's language, shown when it first opens) and an OK button.
        static GameObject Dialog(string name, Transform parent, int textIndex, string handler, UnityAction onClick)
        {
            GameObject dialog = Message(name, parent, textIndex);
            Btn("OkButton", dialog.transform, handler, onClick);
            return dialog;
        }

        static GameObject Message(string name, Transform parent, int textIndex)
        {
            GameObject panel = Kit.Go(name, parent, false);
            Switch(Kit.Text("Text", panel.transform).gameObject, textIndex);
            return panel;
        }

        static GameObject Panel(string name, Transform parent, string message, bool active = false)
        {
            GameObject panel = Kit.Go(name, parent, active);
            Kit.Text("Text", panel.transform, message);
            return panel;
        }

        // The button's label follows the language (LanguageSwitch on its Text).
        static void Label(Button button, int textIndex)
        {
            Switch(button.transform.Find("Text").gameObject, textIndex);
        }

        static void Switch(GameObject target, params int[] textIndex)
        {
            LanguageSwitch languageSwitch = target.AddComponent<LanguageSwitch>();
            languageSwitch.textIndex = textIndex;
            languageSwitch.scrollRectText = new GameObject[0];
        }

        // A lobby slot clicked: the local lobby player asks the server for that slot.
        static void ChangeLobbySlot(GameObject slot)
        {
            foreach (LobbyPlayer player in UnityEngine.Object.FindObjectsOfType<LobbyPlayer>())
            {
                if (player.isLocalPlayer)
                {
                    player.LobbyPlayerChangeState(slot);
                    return;
                }
            }
            Debug.Log("No lobby player to take " + slot.name);
        }

        static string[] Texts(int language)
        {
            string[] texts = new string[TextCount];
            for (int i = 0; i < TextCount; i++)
            {
                texts[i] = words.TryGetValue(i, out string[] word) ? word[language] : "Text " + i;
            }
            return texts;
        }
    }
}
