/*
 * Drives the menu scene: help tabs that switch panels and recolor their buttons, a match started
 * from the menu with the help hidden and no cursor menu open, and a UNet lobby hosted on the
 * scene's LobbyManager. HostLobby starts the host, shows the game list and plays one second before
 * any slot is read. Slots are checked by the name text on their child "Text" and by
 * PlayerUIState.havePlayer. The language test switches the system language to Chinese and restores
 * English in a finally block, because the language is not reset between tests.
 */
using Player;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // Help (the menu's tabs, the match's help closing) and the UNet lobby of the menu scene.
    public class LobbyTests : Play
    {
        [Fact]
        public void HelpTabsShowOnePanelAtATime()
        {
            Menu();
            Do("SettingMenu.TurnOnTheAboutMenu");
            Assert.True(Visible("/StartMenu/HelpMenu/AboutPanel"));

            Do("HelpMenu.CommanderButton Commander");
            Assert.True(Visible("/StartMenu/HelpMenu/CommanderPanel"));
            Assert.False(Visible("/StartMenu/HelpMenu/AboutPanel"));

            Do("HelpMenu.MercenaryButton Mercenary", "HelpMenu.MercenaryButton Mercenary");
            Assert.True(Visible("/StartMenu/HelpMenu/MercenaryPanel"), "the open tab clicked again stays open");
            Assert.False(Visible("/StartMenu/HelpMenu/CommanderPanel"));

            Do("HelpMenu.MainMenuButton MainMenu");
            Assert.True(Visible("/StartMenu/HelpMenu/MainMenuPanel"));
            Assert.False(Visible("/StartMenu/HelpMenu/MercenaryPanel"));
            // The selected tab's button takes the orange normal color, while the others keep
            // half-transparent black.
            Assert.Equal(new Color(1f, 0.41f, 0.09f, 1f), GameObject.Find("/StartMenu/HelpMenu/MainMenu").GetComponent<Button>().colors.normalColor);
            Assert.Equal(new Color(0f, 0f, 0f, 0.5f), GameObject.Find("/StartMenu/HelpMenu/Mercenary").GetComponent<Button>().colors.normalColor);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AMatchOpensWithTheHelpClosedAndTheControlsOn()
        {
            Menu();
            // The host flow needs a one-second wait before hasStarted becomes true.
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.StartGame", "wait 1");
            Assert.True(DataTemp.dataTemp.hasStarted);
            // Zero means no open menu holds the cursor; the Escape below raises the count to 1.
            Assert.Equal(0, DataBase.dataBaseScript.cursorMenus);
            Assert.False(Visible("/Player/Canvas/HelpUI/SoldierHelp"));
            Assert.False(Visible("/Player/Canvas/HelpUI/CommanderHelp"));

            // the controls answer: Escape opens the exit menu, which takes the cursor
            Do("key Escape");
            Assert.Equal(1, DataBase.dataBaseScript.cursorMenus);
            Assert.Empty(exceptions);
        }

        // The lobby started as host on the menu's LobbyManager (nothing in the game starts it), its slots shown
        // as the (missing) online menu would show them.
        static StartMenu HostLobby()
        {
            // FindObjectOfType returns null if the scene has no LobbyManager, and the StartHost
            // call then throws.
            Object.FindObjectOfType<LobbyManager>().StartHost();
            StartMenu startMenu = StartMenu.startMenuScript;
            startMenu.gameList.SetActive(true);
            // One second of play lets the host's lobby player be created and its slot filled
            // before the caller reads it.
            StandIn.Play(1f);
            return startMenu;
        }

        static string SlotName(StartMenu startMenu, int slot)
        {
            // Slot names carry a leading space, as in " Player" and " Empty".
            return startMenu.player[slot].transform.Find("Text").GetComponent<Text>().text;
        }

        static bool SlotTaken(StartMenu startMenu, int slot)
        {
            return startMenu.player[slot].GetComponent<PlayerUIState>().havePlayer;
        }

        [Fact]
        public void LobbyHostTakesTheFirstSlotAndMovesToAnother()
        {
            Menu();
            StartMenu startMenu = HostLobby();
            // The count of 1 is the host alone.
            Assert.Equal(1, LobbyManager.s_Singleton.playerAmount);
            Assert.Equal(" Player", SlotName(startMenu, 0));
            Assert.True(SlotTaken(startMenu, 0));
            Assert.Equal(" Empty", SlotName(startMenu, 2));
            Assert.False(SlotTaken(startMenu, 2));
            // the first slot is the human commander's
            Assert.True(DataBase.Commander);
            Assert.False(DataBase.Soldier);

            // Slot names are one-based and indexes zero-based: "Player3" is startMenu.player[2].
            Do("LobbyPlayer.LobbyPlayerChangeState Player3", "wait 1");
            Assert.Equal(" Empty", SlotName(startMenu, 0));
            Assert.False(SlotTaken(startMenu, 0));
            Assert.Equal(" Player", SlotName(startMenu, 2));
            Assert.True(SlotTaken(startMenu, 2));
            // Moving out of the first slot turns the role from commander to soldier.
            Assert.True(DataBase.Soldier);
            Assert.False(DataBase.Commander);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ADisconnectFreesItsSlotWithTheEmptyNameOfTheLanguage()
        {
            // The language is set before the menu loads, so the empty-slot name is the Chinese
            // one.
            StandIn.systemLanguage = SystemLanguage.ChineseSimplified;
            try
            {
                Menu();
                StartMenu startMenu = HostLobby();
                Assert.Equal(" Player", ServerLobbyData.playerNameServer1);
                // playerNameServer1 holds the first slot (index 0, the host's), while index 1, the
                // second slot, is empty.
                Assert.Equal(" 空位", SlotName(startMenu, 1));

                // Closing the first server connection removes the lobby's only player, as the
                // following asserts show.
                NetworkServer.connections[0].Disconnect();
                StandIn.Play(0.5f);
                Assert.False(ServerLobbyData.havePlayerServer1);
                // A freed slot takes the empty name of the current language.
                Assert.Equal(" 空位", ServerLobbyData.playerNameServer1);
                Assert.Equal(0, LobbyManager.s_Singleton.playerAmount);
                Assert.Null(Object.FindObjectOfType<LobbyPlayer>());
            }
            finally
            {
                // the machine's language outlives StandIn.Reset: the other tests run in English
                StandIn.systemLanguage = SystemLanguage.English;
            }
            Assert.Empty(exceptions);
        }
    }
}
