// The start's map scene: one flat ground for all 11 maps, built in code as Unity would load it from the scene file:
// the objects the match scripts find by name or path, their components and the inspector references they read.
// Art is a blank placeholder; dropdown options and texts are in their plainest form.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the map's objects in a fixed order from Build: the static world and tunnels come
    /// first, then the pooled prefabs and the network manager, then the player's HUD. BuildPlayer
    /// returns a Hud record holding the canvas, the PlayerControl, the exit menu and the control
    /// buttons. Each later builder (weapons, modes, rules, unit spawning, rounds, extras) puts its
    /// panels under that canvas and wires its buttons to the same PlayerControl or its own manager,
    /// so BuildPlayer has to run before them, and hud.objectPool has to be set before BuildMisc
    /// looks up the radar pool under it. Buttons and dropdowns pass a handler label along with the
    /// delegate, and each dropdown's label is rebuilt from the handler's method name: a method
    /// named ChangeTime gives "RulesMenu.ChangeTime". The position tables at the top place the
    /// start, way points, check points and gates, and the walls and the helicopter are placed from
    /// them.
    /// </summary>
    public static class MapScene
    {
        // Where the players start (way point 0, the observer, the evacuation start). Kept well away from the
        // origin: PlayerState.SystemExecute kills a soldier within 7 m of (0, 0, 0).
        static readonly Vector3 Start = new Vector3(60f, 0f, 60f);

        // Way point 0 is the human spawn next to the start; the others are zombie spawners, each hidden from the
        // start behind a wall (Spawner: no spawn while a player's camera sees it).
        static readonly Vector3[] WayPoints =
        {
            new Vector3(64f, 0f, 64f),
            new Vector3(60f, 0f, 125f),
            new Vector3(125f, 0f, 125f),
            new Vector3(125f, 0f, 60f),
            new Vector3(170f, 0f, 170f),
            new Vector3(30f, 0f, 170f),
        };

        static readonly Vector3[] CheckPoints =
        {
            new Vector3(61f, 0f, 61f),
            new Vector3(90f, 0f, 110f),
            new Vector3(130f, 0f, 150f),
        };

        // One gate, then the evacuation point (the gates' count-downs are fixed: 60 s, then 120 s each).
        static readonly Vector3[] Gates =
        {
            new Vector3(75f, 0f, 95f),
            new Vector3(110f, 0f, 140f),
        };

        public static void Build()
        {
            BuildWorld();

            GameObject objectPool = Kit.Go("ObjectPool");
            MapPrefabs prefabs = MapPrefabs.Build(objectPool.transform);

            NetworkManager manager = Kit.Add<NetworkManager>("NetworkManager");
            manager.playerPrefab = prefabs.player;
            manager.offlineScene = Scenes.Menu;
            manager.gameObject.AddComponent<HostDetect>();
            // The host broadcasts its game on the LAN from here (NetworkPlayerCtrl.StartAsServerDelay); the menu's is gone.
            manager.gameObject.AddComponent<NetDiscovery>().showGUI = false;

            Kit.Add<DataTemp>("DataTemp");
            Kit.Add<EventSystem>("EventSystem");

            Hud hud = BuildPlayer(prefabs);
            hud.objectPool = objectPool.transform;
            BuildAI(prefabs);
            BuildWeapons(prefabs, hud);
            BuildModes(prefabs);
            BuildRules(prefabs, hud);
            BuildUnitSpawnMenu(prefabs, hud);
            BuildRoundUI(hud);
            BuildMisc(prefabs, hud);
            BuildAnalytics();
        }

        // ---------------------------------------------------------------- world

        static void BuildWorld()
        {
            // the map's static world under one root (the commander's click test reads every hit's parent)
            Transform map = Kit.Go("Map").transform;
            // the ground's top a little under the NavMesh (y = 0), as a baked mesh lies over it: a sight line to a
            // unit's feet (EnemyState.Attack) must not end inside the ground
            Box("Ground", map, new Vector3(100f, -0.55f, 100f), new Vector3(400f, 1f, 400f), "Ground");
            Transform walls = Kit.Go("Walls", map).transform;
            for (int i = 1; i < WayPoints.Length; i++)
            {
                // an upright block between the spawner and the start, 10 m from the spawner
                Vector3 toStart = Start - WayPoints[i];
                toStart.y = 0f;
                Vector3 center = WayPoints[i] + toStart.normalized * 10f;
                Box("Wall" + i, walls, new Vector3(center.x, 5f, center.z), new Vector3(12f, 10f, 12f), "Environment");
            }

            // a pair of tunnels: a commander sends the selected group into one and it comes out of the other
            Transform tunnelA = Tunnel(map, "TunnelA", new Vector3(40f, 0f, 40f));
            Transform tunnelB = Tunnel(map, "TunnelB", new Vector3(180f, 0f, 100f));
            tunnelA.GetComponent<TunnelControl>().targetPos = tunnelB.Find("Exit");
            tunnelB.GetComponent<TunnelControl>().targetPos = tunnelA.Find("Exit");
        }

        static Transform Tunnel(Transform parent, string name, Vector3 position)
        {
            GameObject tunnel = Kit.Go(name, parent, position, 0, "Tunnel");
            tunnel.AddComponent<TunnelControl>();
            Box("Entrance", tunnel.transform, position + new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 3f), "Environment");
            Kit.Go("Exit", tunnel.transform, position + new Vector3(0f, 0f, 4f));
            return tunnel.transform;
        }

        static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag, int layer = MapPrefabs.WorldLayer)
        {
            GameObject go = Kit.Go(name, parent, position, layer, tag);
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }

        // ---------------------------------------------------------------- /Player

        // The HUD objects the other managers are wired to.
        sealed class Hud
        {
            public PlayerControl control;
            public Transform objectPool;
            public Transform canvas;
            public Transform cameraObj;
            public GameObject exit;
            public GameObject attention;
            public Transform fire, fire2, aim, reload, grenade, obstacle, switchGun, replaceGun;
        }

        static Hud BuildPlayer(MapPrefabs prefabs)
        {
            Hud hud = new Hud();
            GameObject player = Kit.Go("Player");
            PlayerControl pc = player.AddComponent<PlayerControl>();
            hud.control = pc;

            // camera rig: the rig follows the unit, "Main Camera" sits behind it
            GameObject cameraObj = Kit.Go("CameraObj", player.transform);
            cameraObj.transform.position = Start + new Vector3(0f, 2f, 0f);
            hud.cameraObj = cameraObj.transform;
            GameObject target = Kit.Go("CameraTarget", cameraObj.transform);
            GameObject mainCamera = Kit.Go("Main Camera", cameraObj.transform);
            mainCamera.tag = "MainCamera";
            mainCamera.transform.localPosition = new Vector3(0.5f, 0f, -2f);
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<Light>().enabled = false;
            CameraCollider cameraCollider = mainCamera.AddComponent<CameraCollider>();
            cameraCollider.cameraTransform = mainCamera.transform;
            cameraCollider.targetTransform = target.transform;

            Kit.Add<CountDown>("CountDown", player.transform);
            Kit.Go("Groups", player.transform);
            GameObject spawnPos = Kit.Go("OriginalSpawnPos", player.transform);
            spawnPos.transform.position = Start;

            Transform canvas = Kit.Add<Canvas>("Canvas", player.transform).transform;
            hud.canvas = canvas;
            Kit.Text("WaitServer", canvas, "Waiting for the server...");

            // soldier HUD
            Transform soldierUI = Kit.Go("SoldierUI", canvas).transform;
            Kit.Text("Text", Kit.Go("Score", soldierUI).transform);
            Kit.Text("Text", Kit.Go("Clock", soldierUI).transform);
            Kit.Text("Ammo", Kit.Go("Gun", soldierUI).transform);
            Text enemyHP = Kit.Text("EnemyHP", soldierUI);
            Kit.Image("HPImageE", enemyHP.transform);
            Text enemyType = Kit.Text("EnemyType", soldierUI);
            GameObject playerHP = Kit.Go("PlayerHPUI", soldierUI, false);
            Kit.Text("PlayerHP", playerHP.transform);
            GameObject crossHair = Kit.Image("CrossHair", soldierUI, false).gameObject;
            GameObject redPoint = Kit.Image("RedPoint", soldierUI).gameObject;
            GameObject hitmarker = Kit.Image("Hitmarker", soldierUI, false).gameObject;
            GameObject damaged = Kit.Image("DamagedUI", soldierUI, false).gameObject;
            GameObject mucused = Kit.Image("MucusedUI", soldierUI, false).gameObject;
            GameObject nuke = Kit.Image("NukeEffectUI", soldierUI, false).gameObject;
            GameObject sniperAim = Kit.Image("SniperAimUI", soldierUI, false).gameObject;
            GameObject coordinate = Kit.Image("Coordinate", soldierUI, false).gameObject;
            GameObject moveUI = Kit.Image("MoveUI", soldierUI).gameObject;
            GameObject moveLimitUI = Kit.Image("MoveLimitUI", soldierUI).gameObject;
            Text humanAmount = Kit.Text("HumanAmount", soldierUI, "0");
            Text zombieAmount = Kit.Text("ZombieAmount", soldierUI, "0");
            cameraCollider.sniperAimUI = sniperAim;

            // the controls (hidden while a menu is open)
            Transform controls = Kit.Go("Controls", soldierUI).transform;
            controls.gameObject.AddComponent<CanvasGroup>();
            controls.gameObject.AddComponent<ControlUIDisplay>();
            GameObject fire = Button("Fire", controls, "PlayerControl.Fire", pc.Fire, false);
            GameObject fire2 = Button("Fire2", controls, "PlayerControl.FireSec", pc.FireSec, false);
            Button("StopFire", controls, "PlayerControl.StopFire", pc.StopFire);
            GameObject[] soldierButtons =
            {
                Button("Reload", controls, "PlayerControl.Reload", pc.Reload, false),
                Button("Aim", controls, "CameraCollider.Aim", cameraCollider.Aim, false),
                Button("SwitchWeapon", controls, "PlayerControl.PlayerSwitchWeapons", pc.PlayerSwitchWeapons, false),
                Button("Flashlight", controls, "PlayerControl.FlashlightOnClick", pc.FlashlightOnClick, false),
                Button("Record", controls, "RecordBoard.RecordBoardButtonClick", () => RecordBoardClick(), false),
                Button("Item01", controls, "PlayerControl.Item01", pc.Item01, false),
                Button("Item02", controls, "PlayerControl.Item02", pc.Item02, false),
                Button("Suicide", controls, "PlayerControl.DeleteSelf", pc.DeleteSelf, false),
            };
            GameObject[] observerButtons =
            {
                Button("UnitSpawnMenuButton", controls, "PlayerControl.UnitSpawnMenuOnClick", pc.UnitSpawnMenuOnClick, false),
                Button("RecordButton", controls, "RecordBoard.RecordBoardButtonClick", () => RecordBoardClick(), false),
                Button("SpawnUnit", controls, "PlayerControl.SpawnUnit", pc.SpawnUnit, false),
                Button("RulesMenuButton", controls, "PlayerControl.RulesMenuOnClick", pc.RulesMenuOnClick, false),
                Button("Freeze", controls, "PlayerControl.FreezeButtonOnClick", pc.FreezeButtonOnClick, false),
                Button("DeleteUnit", controls, "PlayerControl.DeleteUnit", pc.DeleteUnit, false),
            };
            GameObject replaceWeapon = Button("ReplaceWeapon", controls, "PlayerControl.ReplaceWeapon", pc.ReplaceWeapon, false);
            GameObject zombieAtk = Button("ZombieAttack", controls, "PlayerControl.PlayerZombieAttackCommand", pc.PlayerZombieAttackCommand, false);
            GameObject zombieSpit = Button("ZombieSpit", controls, "PlayerControl.PlayerZombieSpitCommand", pc.PlayerZombieSpitCommand, false);
            GameObject mvpObstacle = Button("MvpObstacle", controls, "PlayerControl.MvpPlaceObstacle", pc.MvpPlaceObstacle, false);

            hud.fire = fire.transform;
            hud.fire2 = fire2.transform;
            hud.aim = soldierButtons[1].transform;
            hud.reload = soldierButtons[0].transform;
            hud.grenade = soldierButtons[5].transform;
            hud.obstacle = mvpObstacle.transform;
            hud.switchGun = soldierButtons[2].transform;
            hud.replaceGun = replaceWeapon.transform;

            // the weapon/item panel (GunSelect)
            GunSelect gunSelect = Kit.Add<GunSelect>("GunSelect", soldierUI);
            GameObject gunPanel = Kit.Go("GunPanel", gunSelect.transform, false);
            GameObject ump = Button("UMP45", gunPanel.transform, "GunSelect.SelectGun", () => gunSelect.SelectGun(gunPanel.transform.Find("UMP45").gameObject));
            gunSelect.playerControl = pc;
            gunSelect.uiDisplay = gunPanel;
            gunSelect.lastGun = ump;
            gunSelect.gunSelectInital = new[] { ump };
            gunSelect.item01 = soldierButtons[5];
            gunSelect.item02 = soldierButtons[6];
            gunSelect.progressCheck = Kit.Text("ProgressCheck", gunPanel.transform);
            gunSelect.mercenariesAmount = Kit.Text("MercenariesAmount", gunPanel.transform);
            gunSelect.commanderBuild = new GameObject[0];
            gunSelect.selectedGun = "UMP45";

            // the commander's HUD, hidden by PlayerControl for a soldier
            BuildCommanderUI(pc, Kit.Go("CommanderUI", canvas).transform);

            GameObject attention = Kit.Text("Attention", canvas).gameObject;
            attention.AddComponent<CanvasGroup>().alpha = 0f;
            attention.AddComponent<WordsAlpha>();
            hud.attention = attention;
            gunSelect.attention = attention;
            Kit.Go("BaseUI", canvas);
            Kit.Go("PlayerNames", canvas);
            Kit.Go("CaptainUI", canvas);

            // the exit menu (Esc)
            GameObject exit = Kit.Go("Exit", canvas, false);
            hud.exit = exit;
            Button("ExitGame", exit.transform, "PlayerControl.Exit", pc.Exit);
            Button("ExitBack", exit.transform, "PlayerControl.ExitBack", pc.ExitBack);
            GameObject autoFire = Button("AutoFire", exit.transform, "PlayerControl.AutoFireChange", null);
            Text autoFireText = autoFire.transform.Find("Text").GetComponent<Text>();
            autoFireText.gameObject.AddComponent<AutoFireCheckUI>();
            autoFire.GetComponent<Button>().onClick.AddListener(() => pc.AutoFireChange(autoFireText));

            pc.cameraObj = cameraObj;
            pc.spawnGroup = prefabs.spawnGroup;
            pc.crossHair = crossHair;
            pc.redPoint = redPoint;
            pc.fire = fire;
            pc.fire2 = fire2;
            pc.aim = soldierButtons[1];
            pc.gun = soldierButtons[2];
            pc.enemyType = enemyType.gameObject;
            pc.enemyHP = enemyHP.gameObject;
            pc.playerHP = playerHP;
            pc.attention = attention;
            pc.exit = exit;
            pc.moveUI = moveUI;
            pc.moveLimitUI = moveLimitUI;
            pc.damagedUI = damaged;
            pc.mucusedUI = mucused;
            pc.coordinate = coordinate;
            pc.zombieAtkUI = zombieAtk;
            pc.zombieSpitUI = zombieSpit;
            pc.nukeEffectUI = nuke;
            pc.hitmarkerUI = hitmarker;
            pc.mvpObstacleUI = mvpObstacle;
            pc.gunSelect = gunSelect;
            pc.unitSync = prefabs.unitSync;
            pc.grenadeSync = prefabs.grenadeSync;
            pc.spawner = prefabs.spawner;
            pc.obstacleSync = prefabs.obstacleSync;
            pc.originalSpawnPos = spawnPos.transform;
            pc.observerObj = prefabs.observer;
            pc.observerButtons = observerButtons;
            pc.soldierButtons = soldierButtons;
            // read as x = min x, y = max x, width = min z, height = max z (PlayerControl's commander camera bounds)
            pc.cameraMoveRect = new Rect(-90f, 290f, -90f, 290f);
            pc.replaceWeaponUI = replaceWeapon;
            pc.humanAmountUI = humanAmount;
            pc.zombieAmountUI = zombieAmount;
            return hud;
        }

        static void RecordBoardClick()
        {
            RecordBoard board = WaveManager.waveManagerScript ? WaveManager.waveManagerScript.recordBoard : null;
            if (board)
            {
                board.RecordBoardButtonClick();
            }
        }

        // The commander's controls in /Player/Canvas/CommanderUI. The commander's own root canvas (/Canvas, looked up
        // only when DataBase.Commander or CommanderZom is set) is not in a soldier's game: nothing there looks at it.
        static void BuildCommanderUI(PlayerControl pc, Transform commanderUI)
        {
            // the selected group's panel, its controls shown on selection
            Transform group = Kit.Go("Group", commanderUI).transform;
            Text groupAIText = Kit.Text("Text", Kit.Go("AI", group).transform, "AI:    On");
            GameObject groupCtrl = Kit.Go("GroupCtrl", group, false);
            Button("GroupAIOn", groupCtrl.transform, "PlayerControl.GroupAIOn", pc.GroupAIOn);
            Button("GroupAIOff", groupCtrl.transform, "PlayerControl.GroupAIOff", pc.GroupAIOff);
            Button("Unselect", groupCtrl.transform, "PlayerControl.Unselected", pc.Unselected);
            Button("Detail", groupCtrl.transform, "PlayerControl.StartDetailControl", pc.StartDetailControl);

            Transform baseUI = Kit.Go("Base", commanderUI).transform;
            Transform buttons = Kit.Go("Buttons", Kit.Go("BuildMenu", baseUI).transform).transform;
            for (int i = 0; i < 4; i++)
            {
                int buildType = i;
                GameObject button = Button("Build" + i, buttons, "PlayerControl.CommanderDeployStart " + i, () => pc.CommanderDeployStart(buildType));
                Cooling cooling = button.AddComponent<Cooling>();
                cooling.image = Kit.Image("CD", button.transform);
                cooling.cdTime = 10f;
                cooling.isCommon = true;
            }
            Button("DeployEnter", baseUI, "PlayerControl.CommanderDeployEnter", pc.CommanderDeployEnter);
            Button("DeployExit", baseUI, "PlayerControl.CommanderDeployExit", pc.CommanderDeployExit);
            GameObject console = Kit.Go("Console", commanderUI);

            pc.groupCtrlUI = groupCtrl;
            pc.baseCtrlUI = baseUI.gameObject;
            pc.consoleUI = console;
            pc.groupAIText = groupAIText.gameObject;

            // the commander's radio voice
            RadioSound radio = Kit.Add<RadioSound>("RadioSound");
            radio.gameObject.AddComponent<AudioSource>();
            radio.telePort = Resources.Load<AudioClip>("telePort");
            radio.radioReport = new[] { Resources.Load<AudioClip>("radioReport") };
            radio.radioMove = new[] { Resources.Load<AudioClip>("radioMove") };
            radio.cmdTeleport = new[] { Resources.Load<AudioClip>("cmdTeleport") };
            radio.cmdStandby = new[] { Resources.Load<AudioClip>("cmdStandby") };
            radio.cmdCD = new[] { Resources.Load<AudioClip>("cmdCD") };
            radio.cmdNotEnough = new[] { Resources.Load<AudioClip>("cmdNotEnough") };
        }

        // ---------------------------------------------------------------- AI, weapons, modes

        static void BuildAI(MapPrefabs prefabs)
        {
            AISystem aiSystem = Kit.Add<AISystem>("AISystem");
            AIMain aiMain = Kit.Add<AIMain>("AIMain", aiSystem.transform);
            aiMain.spawner = prefabs.spawner;
            AIWayPoint wayPoint = Kit.Add<AIWayPoint>("AIWayPoint", aiSystem.transform);
            for (int i = 0; i < WayPoints.Length; i++)
            {
                Kit.Go("WayPoint" + i, wayPoint.transform, WayPoints[i]);
            }
            aiSystem.aiMain = aiMain;
            aiSystem.aiWayPoint = wayPoint;
        }

        static void BuildWeapons(MapPrefabs prefabs, Hud hud)
        {
            WeaponsManager weapons = Kit.Add<WeaponsManager>("WeaponsManager");
            weapons.weapons = prefabs.weapons;
            weapons.gunStandard = prefabs.gunStandard;
            BuildWeaponAllocateMenu(prefabs, hud);
        }

        static void BuildWeaponAllocateMenu(MapPrefabs prefabs, Hud hud)
        {
            WeaponAllocateMenu menu = Kit.Add<WeaponAllocateMenu>("WeaponAllocate", hud.canvas);
            Transform panel = Kit.Go("WeaponAllocateMenu", menu.transform, false).transform;
            menu.menu = panel.gameObject;
            menu.selectedColor = new Color(1f, 0.41f, 0.09f, 1f);
            menu.unselectedColor = new Color(1f, 1f, 1f, 0.12f);

            // the four slots: clicking one hands its own button to the handler
            Transform slots = Kit.Go("Slots", panel).transform;
            GameObject primary = SlotButton("Primary", slots, "WeaponAllocateMenu.SelectPrimary", menu.SelectPrimary);
            SlotButton("Secondary", slots, "WeaponAllocateMenu.SelectSecondary", menu.SelectSecondary);
            SlotButton("Resistance", slots, "WeaponAllocateMenu.SelectResistance", menu.SelectResistance);
            SlotButton("Perk", slots, "WeaponAllocateMenu.SelectPerk", menu.SelectPerk);
            primary.GetComponent<Image>().color = menu.selectedColor;
            menu.selectedTypeObj = primary;
            menu.primaryText = Kit.Text("PrimaryText", primary.transform, WeaponName(prefabs, 14));
            menu.secondaryText = Kit.Text("SecondaryText", slots.Find("Secondary"), WeaponName(prefabs, 1));
            menu.resistanceText = Kit.Text("ResistanceText", slots.Find("Resistance"), "0%");
            menu.perkText = Kit.Text("PerkText", slots.Find("Perk"), "0%");
            menu.weightText = Kit.Text("Weight", panel, "1");

            GameObject list = Kit.Go("WeaponList", panel);
            menu.weaponListPanel = list;
            for (int i = 0; i < prefabs.weapons.Length; i++)
            {
                int index = i;
                GameObject button = Button(prefabs.weapons[i].name, list.transform, "WeaponAllocateMenu.ChangeWeapon " + i, () => menu.ChangeWeapon(index));
                AllocateItem(button, WeaponAllocateItem.ItemType.Weapon, i);
            }

            GameObject stats = Kit.Go("WeaponStats", panel);
            menu.weaponStatsPanel = stats;
            menu.damageText = Kit.Text("Damage", stats.transform);
            menu.fireRateText = Kit.Text("FireRate", stats.transform);
            menu.accuracyText = Kit.Text("Accuracy", stats.transform);
            menu.ammoText = Kit.Text("Ammo", stats.transform);
            menu.reloadTimeText = Kit.Text("ReloadTime", stats.transform);
            menu.stunText = Kit.Text("Stun", stats.transform);
            menu.knockbackText = Kit.Text("Knockback", stats.transform);

            GameObject resistance = Kit.Go("ResistancePanel", panel, false);
            menu.resistancePanel = resistance;
            menu.resistanceText2 = Kit.Text("ResistanceValue", resistance.transform, "0%");
            AllocateItem(Button("AddResistance", resistance.transform, "WeaponAllocateMenu.AddResistanceFactor", menu.AddResistanceFactor), WeaponAllocateItem.ItemType.ResistanceAdd, 0);
            AllocateItem(Button("SubtractResistance", resistance.transform, "WeaponAllocateMenu.SubtractResistanceFactor", menu.SubtractResistanceFactor), WeaponAllocateItem.ItemType.ResistanceSubtract, 0);

            GameObject perk = Kit.Go("PerkPanel", panel, false);
            menu.perkPanel = perk;
            menu.perkText2 = Kit.Text("PerkValue", perk.transform, "0%");
            menu.perkDesText = Kit.Text("PerkDescription", perk.transform);
            AllocateItem(Button("AddPerk", perk.transform, "WeaponAllocateMenu.AddPerkFactor", menu.AddPerkFactor), WeaponAllocateItem.ItemType.PerkAdd, 0);
            AllocateItem(Button("SubtractPerk", perk.transform, "WeaponAllocateMenu.SubtractPerkFactor", menu.SubtractPerkFactor), WeaponAllocateItem.ItemType.PerkSubtract, 0);

            Button("Apply", panel, "WeaponAllocateMenu.Apply", menu.Apply);
        }

        static string WeaponName(MapPrefabs prefabs, int index)
        {
            return index < prefabs.weapons.Length ? prefabs.weapons[index].name : string.Empty;
        }

        static GameObject SlotButton(string name, Transform parent, string handler, Action<GameObject> select)
        {
            GameObject button = null;
            button = Button(name, parent, handler, () => select(button));
            button.AddComponent<Image>();
            return button;
        }

        static void AllocateItem(GameObject button, WeaponAllocateItem.ItemType type, int weaponIndex)
        {
            WeaponAllocateItem item = button.AddComponent<WeaponAllocateItem>();
            item.itemType = type;
            item.weaponIndex = weaponIndex;
            item.button = button.GetComponent<Button>();
            item.weightText = Kit.Text("Weight", button.transform);
        }

        static void BuildModes(MapPrefabs prefabs)
        {
            CheckPointManager checkPoints = Kit.Add<CheckPointManager>("CheckPointManager");
            checkPoints.checkPoint = prefabs.checkPoint;
            for (int i = 0; i < CheckPoints.Length; i++)
            {
                Kit.Go("CheckPoint" + i, checkPoints.transform, CheckPoints[i]);
            }

            EvacuationManager evacuation = Kit.Add<EvacuationManager>("EvacuationManager");
            evacuation.gate = prefabs.gate;
            evacuation.spawner = prefabs.spawner;
            evacuation.startPoint = Kit.Go("StartPoint", evacuation.transform, Start).transform;
            GameObject gates = Kit.Go("Gates", evacuation.transform);
            for (int i = 0; i < Gates.Length; i++)
            {
                Kit.Go("Gate" + i, gates.transform, Gates[i]);
            }
            evacuation.gatesParent = gates;
            GameObject evacObstacles = Kit.Go("Obstacles", evacuation.transform);
            Box("EvacObstacle0", evacObstacles.transform, new Vector3(40f, 2f, 110f), new Vector3(20f, 4f, 1f), "Obstacle");
            Box("EvacObstacle1", evacObstacles.transform, new Vector3(150f, 2f, 100f), new Vector3(1f, 4f, 20f), "Obstacle");
            evacuation.obstaclesParent = evacObstacles;

            ObstaclesManager obstacles = Kit.Add<ObstaclesManager>("ObstaclesManager");
            Box("Obstacle0", obstacles.transform, new Vector3(100f, 2f, 80f), new Vector3(1f, 4f, 16f), "Obstacle");
            Box("Obstacle1", obstacles.transform, new Vector3(80f, 2f, 140f), new Vector3(16f, 4f, 1f), "Obstacle");

            HelicopterAnimCtrl helicopterCtrl = Kit.Add<HelicopterAnimCtrl>("HelicopterAnimCtrl");
            GameObject helicopter = Kit.Go("Helicopter", helicopterCtrl.transform, false);
            helicopter.transform.position = Gates[Gates.Length - 1] + new Vector3(0f, 20f, 0f);
            helicopter.AddComponent<Animator>();
            helicopterCtrl.helicopter = helicopter;
        }

        // ---------------------------------------------------------------- rules

        static void BuildRules(MapPrefabs prefabs, Hud hud)
        {
            RulesMenu rules = Kit.Add<RulesMenu>("Rules", hud.canvas);
            GameObject panel = Kit.Go("RulesMenu", rules.transform, false);
            panel.AddComponent<CanvasGroup>();
            hud.control.rulesMenu = panel;
            Transform p = panel.transform;

            string[] weaponNames = WeaponNames(prefabs);
            string[] percent = { "0", "2", "4", "6", "8", "10", "15", "20", "30", "40", "50", "60", "80", "100" };
            string[] types = { "1", "2", "3", "4", "5" };

            rules.presetDD = RulesDD(p, "Preset", rules.ChangePreset, "CheckPoint", "Survival", "Infection", "Hunt", "Sandbox");
            rules.timeDD = RulesDD(p, "Time", rules.ChangeTime, "5", "10", "15", "20", "30");
            rules.infectionDD = RulesDD(p, "Infection", rules.ChangeInfection, "Off", "On");
            rules.spawnLocDD = RulesDD(p, "SpawnLocation", rules.ChangeSpawnLocation, "All", "System", "Custom");
            rules.maxUnitsAmountDD = RulesDD(p, "MaxUnitsAmount", rules.ChangeMaxUnitsAmount, "20", "35", "50", "80");
            rules.victoryTriggerDD = RulesDD(p, "VictoryTrigger", rules.ChangeVictoryTrigger, "None", "Zombies wiped out", "Checkpoints captured", "Evacuated");
            rules.defeatTriggerDD = RulesDD(p, "DefeatTrigger", rules.ChangeDefeatTrigger, "None", "Humans wiped out");
            rules.timeoverDD = RulesDD(p, "TimeOverTrigger", rules.ChangeTimeOverTrigger, "None", "Human win", "Zombie win");
            rules.weaponSpawnDD = RulesDD(p, "WeaponSpawn", rules.ChangeWeaponSpawn, "0", "1", "2", "3", "4", "5");
            rules.freeSpawnUnitDD = RulesDD(p, "FreeSpawnUnit", rules.ChangeFreeSpawnUnit, "On", "Off");
            rules.showHpDD = RulesDD(p, "ShowHP", rules.ChangeShowHP, "Off", "On");
            rules.weightGrowDD = RulesDD(p, "WeightGrow", rules.ChangeWeightGrow, "0", "1", "2", "3");
            rules.difficultyDD = RulesDD(p, "Difficulty", rules.ChangeDifficulty, "0", "10", "20", "30", "50");

            rules.zbStartTimeDD = RulesDD(p, "ZombieStartTime", rules.ChangeZombieStartTime, "0", "5", "10", "15", "20", "30");
            rules.zbTotalAmountDD = RulesDD(p, "ZombieTotalAmount", rules.ChangeZombieTotalAmount, "1", "5", "10", "20", "50", "100", "150", "200", "999");
            rules.zbAmountPerWaveDD = RulesDD(p, "ZombieAmountPerWave", rules.ChangeZombieAmountPerWave, "5", "10", "20", "30", "40");
            rules.zbSpawnRateDD = RulesDD(p, "ZombieSpawnRate", rules.ChangeZombieSpawnRate, "1", "3", "5", "10", "15", "20", "30");

            rules.huStartTimeDD = RulesDD(p, "HumanStartTime", rules.ChangeHumanStartTime, "0", "5", "10", "20");
            rules.huTotalAmountDD = RulesDD(p, "HumanTotalAmount", rules.ChangeHumanTotalAmount, "1", "5", "10", "15", "20", "30", "40", "50", "100");
            rules.huAmountPerWaveDD = RulesDD(p, "HumanAmountPerWave", rules.ChangeHumanAmountPerWave, "1", "3", "5", "8", "10");
            rules.huSpawnRateDD = RulesDD(p, "HumanSpawnRate", rules.ChangeHumanSpawnRate, "1", "5", "10", "20");

            rules.zbTypeDD = RulesDD(p, "ZombieType", rules.ChangeZombieType, types);
            rules.zbHpDD = RulesDD(p, "ZombieHp", rules.ChangeZombieHp, "50", "100", "150", "200", "300", "400", "500", "600", "800", "1000", "1500", "2000", "3000", "5000");
            rules.zbDamageDD = RulesDD(p, "ZombieDamage", rules.ChangeZombieDamage, "5", "10", "15", "20", "30", "40", "50");
            rules.zbSpeedDD = RulesDD(p, "ZombieSpeed", rules.ChangeZombieSpeed, "Slow", "Normal", "Fast");
            rules.zbStrengthDD = RulesDD(p, "ZombieStrength", rules.ChangeZombieStrength, "0", "1", "2", "3", "4", "5", "6");
            rules.zbRewardDD = RulesDD(p, "ZombieReward", rules.ChangeZombieReward, "0", "10", "20", "30", "50", "80", "100");
            rules.zbSpecificityDD = RulesDD(p, "ZombieSpecificity", rules.ChangeZombieSpecificity, "Normal", "Stealth", "Dark", "Nightmare", "Corroded", "Crawler");
            rules.zbAggressionDD = RulesDD(p, "ZombieAggression", rules.ChangeZombieAggression, "Low", "Medium", "High");
            rules.zbAmountDD = RulesDD(p, "ZombieAmount", rules.ChangeZombieAmount, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10");
            rules.zbSpawnProbDD = RulesDD(p, "ZombieSpawnProb", rules.ChangeZombieSpawnProbe, percent);

            rules.huTypeDD = RulesDD(p, "HumanType", rules.ChangeHumanType, types);
            rules.huWeaponDD = RulesDD(p, "HumanWeapon", rules.ChangeHumanWeapon, weaponNames);
            rules.huWeaponSecDD = RulesDD(p, "HumanWeaponSec", rules.ChangeHumanWeaponSec, weaponNames);
            rules.huResistanceDD = RulesDD(p, "HumanResistance", rules.ChangeHumanResistance, "0%", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%", "90%");
            rules.huSpecificityDD = RulesDD(p, "HumanSpecificity", rules.ChangeHumanSpecificity, "Soldiers", "Military", "SWAT", "Mercenary", "North", "DeltaForce", "Elite");
            rules.huAiBehaviourDD = RulesDD(p, "HumanAiBehaviour", rules.ChangeHumanAiBehaviour, "Patrol", "Follow");
            rules.huAmountDD = RulesDD(p, "HumanAmount", rules.ChangeHumanAmount, "0", "1", "2", "3", "4", "5", "6", "8", "10");
            rules.huSpawnProbDD = RulesDD(p, "HumanSpawnProb", rules.ChangeHumanSpawnProb, percent);

            Button("Apply", p, "RulesMenu.ApplyRulesData", rules.ApplyRulesData);
            Button("Reset", p, "PlayerControl.RulesMenuReset", hud.control.RulesMenuReset);
            Button("Close", p, "PlayerControl.RulesMenuOnClick", hud.control.RulesMenuOnClick);
        }

        static Dropdown RulesDD(Transform parent, string name, Action<Dropdown> handler, params string[] options)
        {
            return Kit.Dropdown(name, parent, "RulesMenu.Change" + HandlerName(handler), handler, options);
        }

        static string HandlerName(Delegate handler)
        {
            string method = handler.Method.Name;
            return method.StartsWith("Change", StringComparison.Ordinal) ? method.Substring("Change".Length) : method;
        }

        static string[] WeaponNames(MapPrefabs prefabs)
        {
            string[] names = new string[prefabs.weapons.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = prefabs.weapons[i].name;
            }
            return names;
        }

        // ---------------------------------------------------------------- sandbox unit spawning

        static void BuildUnitSpawnMenu(MapPrefabs prefabs, Hud hud)
        {
            UnitSpawnMenu spawn = Kit.Add<UnitSpawnMenu>("UnitSpawn", hud.canvas);
            GameObject panel = Kit.Go("UnitSpawnMenu", spawn.transform, false);
            hud.control.unitSpawnMenu = panel;
            Transform p = panel.transform;
            string[] weaponNames = WeaponNames(prefabs);

            spawn.unitTypeUI = SpawnDD(p, "UnitType", spawn.ChangeUnitType, "Soldier", "Zombie", "Spawner", "Obstacle");

            GameObject soldier = Kit.Go("SoldierMenu", p);
            spawn.soldierMenu = soldier;
            SpawnDD(soldier.transform, "Weapon", spawn.ChangeWeapon, weaponNames);
            Dropdown weaponSec = SpawnDD(soldier.transform, "WeaponSec", spawn.ChangeWeaponSec, weaponNames);
            SpawnDD(soldier.transform, "Controller", spawn.ChangeController, "AI", "Follow", "Hold", "Player");
            SpawnDD(soldier.transform, "Resistance", spawn.ChangeResistance, "0%", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%", "90%");
            SpawnDD(soldier.transform, "SoldierSpecificity", spawn.ChangeSoldierSpecificity, "Soldiers", "Military", "SWAT", "Mercenary", "North", "DeltaForce", "Elite");

            GameObject zombie = Kit.Go("ZombieMenu", p, false);
            spawn.zombieMenu = zombie;
            Dropdown hp = SpawnDD(zombie.transform, "ZombieHp", spawn.ChangeZombieHp, "50", "100", "150", "200", "300", "400", "500", "600", "800", "1000", "1500", "2000", "3000", "5000");
            Dropdown damage = SpawnDD(zombie.transform, "ZombieDamage", spawn.ChangeZombieDamage, "5", "10", "15", "20", "30", "40", "50");
            Dropdown speed = SpawnDD(zombie.transform, "ZombieSpeed", spawn.ChangeZombieSpeed, "Slow", "Normal", "Fast");
            Dropdown strength = SpawnDD(zombie.transform, "ZombieStrength", spawn.ChangeZombieStrength, "0", "1", "2", "3", "4", "5", "6");
            Dropdown reward = SpawnDD(zombie.transform, "ZombieReward", spawn.ChangeZombieReward, "0", "10", "20", "30", "50", "80", "100");
            SpawnDD(zombie.transform, "ZombieSpecificity", spawn.ChangeZombieSpecificity, "Normal", "Stealth", "Dark", "Nightmare", "Corroded", "Crawler");
            SpawnDD(zombie.transform, "ZombieAggression", spawn.ChangeZombieAggression, "Low", "Medium", "High");

            GameObject spawner = Kit.Go("SpawnerMenu", p, false);
            spawn.spawnerMenu = spawner;
            SpawnDD(spawner.transform, "ForceSpawn", spawn.ChangeForceSpawn, "On", "Off");
            SpawnDD(spawner.transform, "SpawnType", spawn.ChangeSpawnType, "Both", "Zombies", "Humans");

            GameObject obstacle = Kit.Go("ObstacleMenu", p, false);
            spawn.obstacleMenu = obstacle;
            SpawnDD(obstacle.transform, "ObstacleType", spawn.ChangeObstacleType, "Barrier", "Wall", "Spikeweed", "SentryGun");

            // shown values matching UnitSpawnMenu.Start's defaults (set before the listeners would matter)
            Kit.SetQuiet(weaponSec, 1);
            Kit.SetQuiet(hp, 1);
            Kit.SetQuiet(damage, 0);
            Kit.SetQuiet(speed, 0);
            Kit.SetQuiet(strength, 6);
            Kit.SetQuiet(reward, 4);

            Button("Close", p, "PlayerControl.UnitSpawnMenuOnClick", hud.control.UnitSpawnMenuOnClick);
        }

        static Dropdown SpawnDD(Transform parent, string name, Action<Dropdown> handler, params string[] options)
        {
            return Kit.Dropdown(name, parent, "UnitSpawnMenu.Change" + HandlerName(handler), handler, options);
        }

        // ---------------------------------------------------------------- rounds

        static void BuildRoundUI(Hud hud)
        {
            WaveManager waves = Kit.Add<WaveManager>("WaveManager");
            waves.waveStartUI = Kit.Go("WaveStartUI", hud.canvas, false);
            Kit.Text("Text", waves.waveStartUI.transform);
            waves.waveCompleteUI = Kit.Go("WaveCompleteUI", hud.canvas, false);
            Kit.Text("Text", waves.waveCompleteUI.transform);

            // the record board is its own panel, shown by RecordBoard.EnableRecordBoard
            RecordBoard board = Kit.Add<RecordBoard>("RecordBoard", hud.canvas, false);
            Transform b = board.transform;
            board.recordBoard = board.gameObject;
            board.resultT = Kit.Text("Result", b);
            board.detailT = Kit.Text("Detail", b);
            board.expT = Kit.Text("Exp", b);
            board.timeT = Kit.Text("Time", b);
            board.playerElementContent = Kit.Go("Content", b).transform;
            GameObject buttons = Kit.Go("Buttons", b, false);
            board.buttons = buttons;
            Button("Restart", buttons.transform, "WaveManager.ResetRound", waves.ResetRound);
            Button("Exit", buttons.transform, "PlayerControl.Exit", hud.control.Exit);
            board.gameOverMsg = Kit.Go("GameOverMsg", b, false);
            Kit.Text("Text", board.gameOverMsg.transform, "Game over");
            Button("Exit", board.gameOverMsg.transform, "PlayerControl.Exit", hud.control.Exit);
            Transform mvp = Kit.Go("Mvp", b).transform;
            board.mostKillText = Kit.Text("MostKill", mvp);
            board.killValueText = Kit.Text("KillValue", mvp);
            board.mostAssistText = Kit.Text("MostAssist", mvp);
            board.assistValueText = Kit.Text("AssistValue", mvp);
            board.mostDamageText = Kit.Text("MostDamage", mvp);
            board.damageValueText = Kit.Text("DamageValue", mvp);
            board.mostStunText = Kit.Text("MostStun", mvp);
            board.stunValueText = Kit.Text("StunValue", mvp);
            board.mostHeadShotText = Kit.Text("MostHeadShot", mvp);
            board.headShotValueText = Kit.Text("HeadShotValue", mvp);
            board.mostSpecialZbText = Kit.Text("MostSpecialZb", mvp);
            board.specialZbText = Kit.Text("SpecialZbValue", mvp);
            board.normalColor = Color.white;
            board.highlightColor = new Color(1f, 0.56f, 0f, 1f);
            board.deadColor = Color.gray;
            GameObject restartMsg = Kit.Text("RestartMsg", b).gameObject;
            restartMsg.AddComponent<CanvasGroup>().alpha = 0f;
            restartMsg.AddComponent<WordsAlpha>();
            waves.recordBoard = board;

            // the mission-complete screen
            GameEnd end = Kit.Add<GameEnd>("GameEnd", hud.canvas);
            GameObject endUI = Kit.Go("EndUI", end.transform, false);
            end.endUI = endUI;
            end.victory = Kit.Text("Victory", endUI.transform);
            end.unlock = Kit.Text("Unlock", endUI.transform);
            end.moneyFailed = Kit.Go("MoneyFailed", endUI.transform, false);
            end.player = new Text[4];
            end.dead = new Text[4];
            end.money = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                Transform row = Kit.Go("Player" + i, endUI.transform).transform;
                end.player[i] = Kit.Text("Name", row);
                end.dead[i] = Kit.Text("Dead", row);
                end.money[i] = Kit.Text("Money", row);
            }
            Button("Exit", endUI.transform, "PlayerControl.Exit", hud.control.Exit);
            end.result = Kit.Go("Result", end.transform, false);
            Kit.Text("Text", end.result.transform);
        }

        // ---------------------------------------------------------------- HUD extras

        static void BuildMisc(MapPrefabs prefabs, Hud hud)
        {
            // radar: a pool of radar dots under it, turned with the camera rig
            Radar radar = Kit.Add<Radar>("Radar", hud.canvas);
            radar.radarUnitPool = hud.objectPool.Find("RadarUnit").GetComponent<ObjectPool>();
            radar.cameraTransform = hud.cameraObj;

            SoundEffects sounds = Kit.Add<SoundEffects>("SoundEffects");
            sounds.gameObject.AddComponent<AudioSource>();
            sounds.meleeClip = Resources.Load<AudioClip>("melee");
            sounds.spawnClip = Resources.Load<AudioClip>("spawn");
            sounds.deSpawnClip = Resources.Load<AudioClip>("deSpawn");
            sounds.bulletClip = Resources.Load<AudioClip>("bullet");
            sounds.damagedClip = Resources.Load<AudioClip>("damaged");
            sounds.aimClip = Resources.Load<AudioClip>("aim");
            sounds.capturedClip = Resources.Load<AudioClip>("captured");
            sounds.mainButtonClip = Resources.Load<AudioClip>("mainButton");
            sounds.normalButtonClip = Resources.Load<AudioClip>("normalButton");
            sounds.nukeEffectClip = Resources.Load<AudioClip>("nuke");

            // the help shown when the map opens; HelpUI closes it at once and lets the controls start
            HelpUI help = Kit.Add<HelpUI>("HelpUI", hud.canvas);
            help.soldierHelp = Kit.Go("SoldierHelp", help.transform);
            Button("OK", help.soldierHelp.transform, "HelpUI.SoldierOK", help.SoldierOK);
            help.commanderHelp = Kit.Go("CommanderHelp", help.transform);
            Button("OK", help.commanderHelp.transform, "HelpUI.CommanderOK", help.CommanderOK);

            // chat: the input's text is sent on end edit, messages are copies of the item
            ChatManager chat = Kit.Add<ChatManager>("Chat", hud.canvas);
            chat.chatButton = Kit.Go("ChatInput", chat.transform);
            Kit.Text("Text", chat.chatButton.transform);
            Button("Send", chat.transform, "ChatManager.OnEndEdit", chat.OnEndEdit);
            chat.chatWindow = Kit.Go("ChatWindow", chat.transform);
            GameObject item = Kit.Prefab("ChatMsgItem");
            item.AddComponent<Text>();
            item.AddComponent<CanvasGroup>();
            item.AddComponent<WordsAlpha>();
            item.AddComponent<ChatMessageItem>();
            chat.chatMsgItem = item;

            BuildCustomizeHud(hud);
        }

        static void BuildCustomizeHud(Hud hud)
        {
            CustomizeHUD custom = Kit.Add<CustomizeHUD>("CustomizeHUD", hud.canvas);
            Button("CustomizeHUD", hud.exit.transform, "CustomizeHUD.OpenCustomizableUI", custom.OpenCustomizableUI);
            GameObject panel = Kit.Go("CustomizableUI", custom.transform, false);
            custom.menuUI = hud.exit;
            custom.customizableUI = panel;
            custom.fire1 = hud.fire;
            custom.fire2 = hud.fire2;
            custom.aim = hud.aim;
            custom.reload = hud.reload;
            custom.grenade = hud.grenade;
            custom.obstacle = hud.obstacle;
            custom.switchGun = hud.switchGun;
            custom.replaceGun = hud.replaceGun;
            custom.fire1M = MovableButton(panel.transform, "Fire1M", custom);
            custom.fire2M = MovableButton(panel.transform, "Fire2M", custom);
            custom.aimM = MovableButton(panel.transform, "AimM", custom);
            custom.reloadM = MovableButton(panel.transform, "ReloadM", custom);
            custom.grenadeM = MovableButton(panel.transform, "GrenadeM", custom);
            custom.obstacleM = MovableButton(panel.transform, "ObstacleM", custom);
            custom.switchGunM = MovableButton(panel.transform, "SwitchGunM", custom);
            custom.replaceGunM = MovableButton(panel.transform, "ReplaceGunM", custom);
            Slider slider = Kit.Slider("Scale", panel.transform, "CustomizeHUD.ChangeButtonScale", v => custom.ChangeButtonScale());
            slider.gameObject.SetActive(false);
            custom.slider = slider;
            Button("StopMove", panel.transform, "CustomizeHUD.StopMoveButton", custom.StopMoveButton);
            Button("SetAsDefault", panel.transform, "CustomizeHUD.SetAsDefault", custom.SetAsDefault);
            Button("Save", panel.transform, "CustomizeHUD.Save", custom.Save);
        }

        static Transform MovableButton(Transform parent, string name, CustomizeHUD custom)
        {
            Transform button = null;
            button = Button(name, parent, "CustomizeHUD.StartMoveButton " + name, () => custom.StartMoveButton(button)).transform;
            Kit.Go("HighLight", button, false);
            return button;
        }

        static void BuildAnalytics()
        {
            GameObject analytics = Kit.Go("Analytics");
            foreach (string name in new[] { "GameStartE", "GameStartH", "GameStartN", "VictoryE", "VictoryH", "VictoryN" })
            {
                Kit.Add<UnityEngine.Analytics.AnalyticsTracker>("Analytics_" + name, analytics.transform);
            }
        }

        // ---------------------------------------------------------------- helpers

        static GameObject Button(string name, Transform parent, string handler, UnityAction onClick, bool active = true)
        {
            Button button = Kit.Button(name, parent, handler, onClick);
            button.gameObject.SetActive(active);
            return button.gameObject;
        }
    }
}
