/*
 * Drives the start menu scene through Play's helpers and checks what it shows and stores: the
 * first-run defaults and language, a hosted local match, joining a LAN game, the LAN search
 * timeout, region pings and saved settings. Each test loads scene 0, sends input lines through Do,
 * and advances simulated time with wait lines or StandIn.Play. Each test ends by asserting that no
 * exception was logged. Where answers come over real sockets, PlayUntil pumps frames against a
 * wall clock, and OtherHost acts as a second machine broadcasting on the LAN. Main and Data read
 * static singletons, so the tests depend on Play's disabled test parallelization.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // The main menu, local and LAN games, the regions and the settings, played from the menu scene as the start shows it.
    public class MenuTests : Play
    {
        /// <summary>
        /// Expression-bodied, so the static field is read again on every access; after Restart
        /// these reach the newly loaded menu's objects, not the old ones.
        /// </summary>
        static StartMenu Main => StartMenu.startMenuScript;
        static DataBase Data => DataBase.dataBaseScript;

        /// <summary>
        /// If the named child is missing, Transform.Find returns null and the GetComponent call
        /// throws a NullReferenceException instead of failing with an assertion message.
        /// </summary>
        static string Card(string line)
        {
            return Main.loading.transform.Find(line).GetComponent<Text>().text;
        }

        // Plays frames while real time passes (UDP, TCP and ping answers come in real time), until done or the bound.
        static bool PlayUntil(Func<bool> done, double realSeconds = 5)
        {
            // The bound is in wall-clock seconds, not simulated time, because socket replies
            // arrive on their own schedule. done is checked before the first frame, so a condition
            // that already holds returns true without playing a frame.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > realSeconds)
                {
                    return false;
                }
                // One frame, then a 2 ms sleep, so real time passes for socket traffic to arrive;
                // without the sleep the loop could run many frames before a single packet lands.
                StandIn.Frame();
                Thread.Sleep(2);
            }
            return true;
        }

        // Another machine's game on the LAN, broadcasting its game as a host does.
        static NetworkDiscovery OtherHost(string data)
        {
            // A separate NetworkDiscovery on its own GameObject, with its GUI off so it draws
            // nothing. Initialize has to succeed before StartAsServer. Both results are asserted,
            // so a failed setup fails here rather than as a timeout later.
            NetworkDiscovery host = new GameObject("OtherHost").AddComponent<NetworkDiscovery>();
            host.showGUI = false;
            // The broadcast text the menu parses as map;mode;difficulty. The join test sends
            // "3;1;2" and ends with gameMap 3, gameMode 1 and gameDifficulty 2.
            host.broadcastData = data;
            Assert.True(host.Initialize());
            Assert.True(host.StartAsServer());
            return host;
        }

        [Fact]
        public void MainMenuStartsWithDefaultsInThePlayersLanguageAndEscapeOffersToQuit()
        {
            Menu();

            // First run: no profile, the defaults; the loading card for map 0, mode 0, difficulty 0.
            Assert.True(Data.sound);
            Assert.Equal(1, Data.graphicsLevel);
            Assert.Equal(0, Data.language);
            Assert.Equal("Isolated", Card("Title"));
            Assert.Equal("CheckPoint - Easy", Card("Des"));
            Assert.Equal("Start Game", Main.mainButton.transform.Find("StartGameButton/Text").GetComponent<Text>().text);
            // None of these exist with the first-run settings; the settings test shows Fps and
            // BackgroundEffects appearing after its changes.
            Assert.False(GameObject.Find("/StartMenu/FadePanel"));
            Assert.False(GameObject.Find("/StartMenu/Fps"));
            Assert.False(GameObject.Find("/BackgroundEffects"));

            // Escape opens the exit dialog and ExitBack closes it without quitting. A second
            // Escape followed by Exit is what sets StandIn.quitRequested.
            Do("key Escape");
            Assert.True(Main.exitUI.activeSelf);
            Do("StartMenu.ExitBack");
            Assert.False(Main.exitUI.activeSelf);
            Assert.False(StandIn.quitRequested);
            Do("key Escape", "StartMenu.Exit");
            Assert.True(StandIn.quitRequested);

            // On a Chinese system the menu speaks Chinese.
            StandIn.systemLanguage = SystemLanguage.ChineseSimplified;
            try
            {
                // Restart runs Fresh, which resets StandIn and registers the scenes but keeps the
                // profile folder, and then reloads the menu; the language is chosen again from the
                // new systemLanguage.
                Restart();
                Assert.Equal(1, Data.language);
                Assert.Equal("检查点 - 简单", Card("Des"));
                Assert.Equal("开始游戏", Main.mainButton.transform.Find("StartGameButton/Text").GetComponent<Text>().text);
            }
            finally
            {
                // The finally block restores English even when an assertion inside the try throws.
                StandIn.systemLanguage = SystemLanguage.English;
            }
            // Play's log handler adds every LogType.Exception message to exceptions. Game code
            // that throws during a frame only logs, so this check is where such errors fail the
            // test.
            Assert.Empty(exceptions);
        }

        [Fact]
        public void LocalGameStartsRoundOneOfTheChosenPresetWithZombiesAndSoldiers()
        {
            Menu();
            // Map 3, mode 1 and difficulty 1 give the card "Village" and "Survival - Hard".
            // Passing through mode 4 allows rule changes, and mode 1 turns that off again.
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.ChangeMap 3");
            Do("StartMenu.ChangeMode 4");
            Assert.True(Data.allowChangeRules);
            Do("StartMenu.ChangeMode 1", "StartMenu.ChangeDifficulty 1");
            Assert.False(Data.allowChangeRules);
            Assert.Equal("Village", Card("Title"));
            Assert.Equal("Survival - Hard", Card("Des"));

            // Survival sends its first zombies 20 s into the round.
            Do("StartMenu.StartGame", "wait 23");

            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            Assert.True(NetworkServer.active);
            Assert.True(DataTemp.dataTemp.allReady);
            // The host offers its game on the LAN.
            Assert.True(NetDiscovery.singleton.isServer);
            // The map, mode and difficulty picked above (3, 1, 1), joined with semicolons.
            Assert.Equal("3;1;1", NetDiscovery.singleton.broadcastData);
            Assert.Equal(RulesMenu.Preset.Survival, RulesMenu.singleton.preset);
            Assert.Equal(6, RulesMenu.singleton.zbTotalAmountDD.value);
            Assert.Equal(20, RulesMenu.singleton.zbStartTime);
            Assert.True(WaveManager.waveManagerScript.waveStarted);
            Assert.NotEmpty(DataTemp.dataTemp.zombiePool);
            Assert.Contains(DataTemp.dataTemp.soldierPool, s => s.GetAIControlled);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void JoinGameTakesTheBroadcastGameAndStartsAsItsClient()
        {
            Menu();
            // The 0.2 s wait lets the search start before the other host begins broadcasting.
            Do("StartMenu.StartGameButton", "StartMenu.JoinGame", "wait 0.2");
            Assert.True(Main.searching.activeSelf);

            OtherHost("3;1;2");
            // The discovery reply crosses a real UDP socket, so PlayUntil waits in real time until
            // the menu leaves scene 0.
            Assert.True(PlayUntil(() => SceneManager.GetActiveScene().buildIndex != 0));

            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(3, Data.gameMap);
            Assert.Equal(1, Data.gameMode);
            Assert.Equal(2, Data.gameDifficulty);
            Assert.False(NetworkServer.active);
            // The client connects to the sender of the broadcast, which is the loopback address
            // here.
            Assert.Equal("127.0.0.1", NetworkManager.singleton.client.serverIp);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void LanSearchIgnoresAMalformedBroadcastGivesUpAfter15SecondsAndCanBeStopped()
        {
            Menu();
            Do("StartMenu.StartGameButton", "StartMenu.JoinGame");
            // Simulated time at the start of the search, used below to stop just short of the 15 s
            // bound.
            float searchStart = Time.time;
            // The middle field is not a number. PlayUntil waits until the listener has received
            // the broadcast, and the extra frame lets the menu handle it before the asserts.
            OtherHost("3;Survival;1");
            Assert.True(PlayUntil(() => NetDiscovery.singleton.broadcastsReceived != null && NetDiscovery.singleton.broadcastsReceived.Count > 0));
            StandIn.Frame();

            // The malformed game changed nothing: still searching in the menu, with the menu's choices.
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(0, Data.gameMap);
            Assert.Equal(0, Data.gameMode);
            Assert.True(Main.searching.activeSelf);

            // No host within 15 s: the search-failed dialog; its OK closes it.
            StandIn.Play(14.8f - (Time.time - searchStart));
            Assert.True(Main.searching.activeSelf);
            Assert.False(Main.joinWin.activeInHierarchy);
            Do("wait 0.4");
            Assert.False(Main.searching.activeSelf);
            Assert.True(Main.joinWin.activeInHierarchy);
            Assert.False(NetDiscovery.singleton.running);
            Do("StartMenu.JoinFailed");
            Assert.False(Main.sureWin.activeSelf);
            Assert.False(Main.joinWin.activeSelf);
            Assert.True(Main.mainButton.activeSelf);

            // Stopping a search cancels it: no dialog later, back to the main buttons.
            Do("StartMenu.StartGameButton", "StartMenu.JoinGame", "wait 1", "StartMenu.StopSearching", "wait 16");
            Assert.False(Main.sureWin.activeSelf);
            Assert.False(Main.searching.activeSelf);
            Assert.True(Main.mainButton.activeSelf);
            Assert.False(NetDiscovery.singleton.running);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void RegionPingPicksTheFastestAnsweringRegionAndSwitchServerReconnects()
        {
            TcpListener master = new TcpListener(IPAddress.Parse("127.0.0.3"), 5000);
            master.Start();
            try
            {
                // Only one frame is played instead of Menu's full second, so the region addresses
                // below are in place for the ping round played next.
                SceneManager.LoadScene(0);
                StandIn.Frame();
                // The first region's address answers no ping; the other two do.
                RegionUI.singleton.regionsIP = new[] { "256.0.0.1", "127.0.0.2", "127.0.0.3" };
                StandIn.Play(7f);

                Assert.True(Data.hasPing);
                // Index 1 is chosen because index 0 never answers.
                Assert.Equal(1, Data.fastestIpIndex);
                Assert.Equal("REGION: Europe", RegionUI.singleton.title.text);

                Do("RegionUI.SwitchServer 2");
                Assert.Equal(2, Data.fastestIpIndex);
                Assert.Equal("REGION: America", RegionUI.singleton.title.text);
                Assert.True(PlayUntil(master.Pending, 3));
            }
            finally
            {
                // Stopping the listener in finally frees the port even when an assertion fails.
                master.Stop();
            }
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SettingsAreSavedAndShownAgainOnTheNextStart()
        {
            Menu();
            Do("SettingMenu.TurnOnTheSettingMenu");
            // For each toggle, index 0 turns the setting on and index 1 turns it off, as the
            // values checked after Restart show.
            Do("SettingMenu.AutoFire 0", "SettingMenu.Sound 1", "SettingMenu.ShowFps 0", "SettingMenu.Bloody 1");
            Assert.True(GameObject.Find("/StartMenu/Fps"));
            Do("SettingMenu.ChangeGraphics 3");
            // A graphics change opens a notice; TurnOffGraphicsChangeUI closes it.
            Assert.True(UnityEngine.Object.FindObjectOfType<SettingMenu>().graphicsChangeUI.activeInHierarchy);
            Do("SettingMenu.TurnOffGraphicsChangeUI", "SettingMenu.ChangeSensitivity 0.8", "wait 0.6", "SettingMenu.TurnOffTheSettingMenu");
            Assert.True(Main.mainButton.activeSelf);
            Do("SettingMenu.TurnOnTheAboutMenu");
            Assert.False(Main.mainButton.activeSelf);
            Do("SettingMenu.TurnOffTheAboutMenu");
            Assert.True(Main.mainButton.activeSelf);

            // The reloaded menu reads the profile saved in the same folder, so the values and the
            // controls below come from disk.
            Restart();
            Assert.True(Data.autoFire);
            Assert.False(Data.sound);
            Assert.True(Data.showFps);
            Assert.False(Data.bloody);
            Assert.Equal(3, Data.graphicsLevel);
            Assert.Equal(0.8f, Data.sensitivity, 3);
            SettingMenu settings = UnityEngine.Object.FindObjectOfType<SettingMenu>();
            Assert.True(settings.autoFire[0].isOn);
            Assert.True(settings.sound[1].isOn);
            Assert.True(settings.bloody[1].isOn);
            Assert.Equal(3, settings.dropDownButton.value);
            Assert.False(settings.graphicsChangeUI.activeSelf);
            Assert.Equal(0.8f, settings.sensitivityUI.value, 3);
            Assert.True(GameObject.Find("/StartMenu/Fps"));
            // Present here, but absent in the first-run test, where graphicsLevel was 1.
            Assert.True(GameObject.Find("/BackgroundEffects"));
            Assert.Empty(exceptions);
        }
    }
}
