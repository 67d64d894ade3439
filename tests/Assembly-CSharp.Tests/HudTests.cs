/*
 * Drives a match played as host through scripted Do steps and checks the game state and UI that
 * result: chat lines and their fading, the HUD layout saved to HUD.dat and reloaded, the match
 * HUD's values, the blacklist acting on another player's connection, and the sound of a shot. The
 * helpers read the chat window's Text components, poll for a living zombie, add a second player
 * object to this host under a fresh connection, and find a player's human-controlled soldier by
 * netId. Every test ends by asserting that the exceptions collection is empty.
 */
using System.IO;
using System.Linq;
using Player;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // Chat, the HUD layout, the match HUD, anti-cheat and the shot's sound, in a match as host.
    public class HudTests : Play
    {
        /// <summary>
        /// The trailing slash lets child names be appended directly, as in SoldierUI +
        /// "Clock/Text".
        /// </summary>
        const string SoldierUI = "/Player/Canvas/SoldierUI/";
        const string ChatWindow = "/Player/Canvas/Chat/ChatWindow";

        // The layout is saved in the game's data folder.
        static string hudFile
        {
            get { return Path.Combine(Application.persistentDataPath, "HUD.dat"); }
        }

        static string[] ChatLines()
        {
            // The texts come back in hierarchy order, so the assertions compare lines in the order
            // they are shown; the result is empty once every chat item has been removed.
            return GameObject.Find(ChatWindow).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        }

        static EnemyState AZombie()
        {
            // Waits one second at a time, at most 20 times, until some zombie has hp above zero;
            // if none appears, First throws and the test fails there.
            for (int i = 0; i < 20 && !DataTemp.dataTemp.zombiePool.Any(z => z.hp > 0); i++)
            {
                Do("wait 1");
            }
            return DataTemp.dataTemp.zombiePool.First(z => z.hp > 0);
        }

        // Another player's game on this host: its player object, to which its client's commands come.
        static NetworkPlayerCtrl AnotherPlayer()
        {
            GameObject other = UnityEngine.Object.Instantiate(NetworkManager.singleton.playerPrefab);
            // The new connection and controller id 0 make the server treat the object as a
            // separate client's player, so Cmd calls made on it afterwards run as that client's
            // requests.
            NetworkServer.AddPlayerForConnection(new NetworkConnection(), other, 0);
            return other.GetComponent<NetworkPlayerCtrl>();
        }

        static PlayerState UnitOf(NetworkPlayerCtrl player)
        {
            // Returns null once the player has no living human soldier, for example after the
            // blacklist has removed it, which is what Assert.Null relies on.
            return DataTemp.dataTemp.soldierPool.FirstOrDefault(s => !s.GetAIControlled && s.unitNetID == player.netId);
        }

        [Fact]
        public void ChatShowsASentMessageThenFadesItOut()
        {
            Match();
            Do("type ChatInput hello", "ChatManager.OnEndEdit");
            Assert.Equal(new[] { "Player: hello" }, ChatLines());
            // Sending a message clears the input field.
            Assert.Equal(string.Empty, Shown("/Player/Canvas/Chat/ChatInput/Text"));

            CanvasGroup item = GameObject.Find(ChatWindow).GetComponentInChildren<CanvasGroup>();
            Assert.Equal(1f, item.alpha);
            // The line is fully opaque at first and faded to alpha 0 after 6 s; after 9 s more (15
            // in all) the line itself is gone.
            Do("wait 6");
            Assert.Equal(0f, item.alpha);
            Do("wait 9");
            Assert.Empty(ChatLines());
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AThirdChatMessageWithinTenSecondsIsRefused()
        {
            Match();
            Do("type ChatInput one", "ChatManager.OnEndEdit", "type ChatInput two", "ChatManager.OnEndEdit");
            // The final OnEndEdit runs with the input already cleared and adds no line, so "three"
            // is the only message refused.
            Do("type ChatInput three", "ChatManager.OnEndEdit", "ChatManager.OnEndEdit");
            Assert.Equal(new[] { "Player: one", "Player: two" }, ChatLines());

            // After 10 s the limit no longer applies, so "four" is accepted.
            Do("wait 10", "type ChatInput four", "ChatManager.OnEndEdit");
            Assert.Equal(new[] { "Player: one", "Player: two", "Player: four" }, ChatLines());

            // other players' messages, as the server sends them: at most 5 are shown, the oldest goes
            for (int i = 1; i <= 3; i++)
            {
                // The RPC body is called directly on the host's own controller, as if the server
                // had sent the message.
                NetworkPlayerCtrl.networkCtrl.CallRpcServerSyncChatMessage("Other", "m" + i);
                Do("wait 0.1");
            }
            // Six messages now exist (one, two, four, m1, m2, m3); with a cap of five, the oldest,
            // "one", is dropped.
            Assert.Equal(new[] { "Player: two", "Player: four", "Other: m1", "Other: m2", "Other: m3" }, ChatLines());
            Assert.Empty(exceptions);
        }

        [Fact]
        public void HudLayoutMovedAndScaledIsSavedAndLoadedInTheNextMatch()
        {
            Match();
            // The mouse moves on to 10,10 after StopMoveButton, which checks that the button stays
            // where it was dropped at 300,200.
            Do("key Escape", "CustomizeHUD.OpenCustomizableUI", "CustomizeHUD.StartMoveButton Fire1M", "mouse 300 200", "CustomizeHUD.StopMoveButton", "mouse 10 10");
            Do("CustomizeHUD.ChangeButtonScale 0.5", "CustomizeHUD.Save");
            Transform fire = GameObject.Find(SoldierUI + "Controls").transform.Find("Fire");
            Assert.Equal(new Vector3(300f, 200f, 0f), fire.position);
            // ChangeButtonScale 0.5 gives a localScale of 1.5 in x and y, while z stays 1.
            Assert.Equal(new Vector3(1.5f, 1.5f, 1f), fire.localScale);
            Assert.True(File.Exists(hudFile));

            // A restart followed by a new match must read the layout back from the file.
            Restart();
            Match();
            fire = GameObject.Find(SoldierUI + "Controls").transform.Find("Fire");
            Assert.Equal(new Vector3(300f, 200f, 0f), fire.position);
            Assert.Equal(new Vector3(1.5f, 1.5f, 1f), fire.localScale);

            Do("key Escape", "CustomizeHUD.OpenCustomizableUI", "CustomizeHUD.SetAsDefault", "CustomizeHUD.Save");
            // Fire is the Transform found after the restart; SetAsDefault puts it back at the zero
            // position with unit scale.
            Assert.Equal(Vector3.zero, fire.position);
            Assert.Equal(Vector3.one, fire.localScale);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ASavedHudLayoutIsLoadedOnlyForTheSameResolution()
        {
            Match();
            Do("key Escape", "CustomizeHUD.OpenCustomizableUI", "CustomizeHUD.StartMoveButton AimM", "mouse 500 100", "CustomizeHUD.StopMoveButton", "CustomizeHUD.Save");
            // the same profile on another screen
            File.WriteAllText(hudFile, File.ReadAllText(hudFile).Replace("\"currentResolutionWidth\":1280", "\"currentResolutionWidth\":1920"));

            Restart();
            Match();
            // The saved width no longer matches, so the layout is not applied and Aim stays at
            // zero.
            Assert.Equal(Vector3.zero, GameObject.Find(SoldierUI + "Controls").transform.Find("Aim").position);
            // the default saved in its place leaves the exit menu closed
            Assert.False(Visible("/Player/Canvas/Exit"));
            Assert.Equal(0, DataBase.dataBaseScript.cursorMenus);
            // The file has been rewritten with the current width and the default aim position.
            Assert.Contains("\"currentResolutionWidth\":1280", File.ReadAllText(hudFile));
            Assert.Contains("\"aimPos\":{\"x\":0,\"y\":0,\"z\":0}", File.ReadAllText(hudFile));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void MatchHudShowsClockScoreUnitsRadarAndHitmarker()
        {
            Match(0);
            PlayerState soldier = TakeSoldier();
            // StartsWith accepts any clock reading from 19:50 to 19:59.
            Assert.StartsWith("19:5", Shown(SoldierUI + "Clock/Text"));
            Assert.Equal("0", Shown(SoldierUI + "Score/Text"));
            // The human count shown is the soldier pool's size plus the AI system's human total.
            Assert.Equal((DataTemp.dataTemp.soldierPool.Count + AISystem.aiSystemSript.aiMain.GetHumanTotalAmount).ToString(), Shown(SoldierUI + "HumanAmount"));

            // the radar: a dot for each AI soldier near by, none for the player's own
            RadarUnit[] dots = GameObject.Find("/Player/Canvas/Radar").GetComponentsInChildren<RadarUnit>();
            // Only dots whose Image is enabled count as shown, and their number must equal the
            // number of AI-controlled soldiers.
            Assert.Equal(DataTemp.dataTemp.soldierPool.Count(s => s.GetAIControlled), dots.Count(d => d.GetComponent<Image>().enabled));
            Assert.DoesNotContain(dots, d => d.playerState == soldier);
            Assert.Empty(GameObject.Find("/Player/Canvas/CaptainUI").GetComponentsInChildren<ZbHpUIDisplay>());

            EnemyState zombie = AZombie();
            Do("axis Aim 1", "axis Aim 0", "axis Mouse Y -1", "axis Mouse Y 0");
            OnCrosshair(zombie, 0.8f);
            Do("axis Fire1 1", "wait 0.05", "axis Fire1 0");
            // GameObject.Find returns only active objects, so a non-null result means the
            // hitmarker is shown.
            Assert.NotNull(GameObject.Find(SoldierUI + "Hitmarker"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void TheBlackListKillsACheatersUnits()
        {
            Match(0);
            PlayerState host = TakeSoldier();
            // The other players start 6 m ahead of the host along z.
            Vector3 start = host.transform.position + new Vector3(0f, 0f, 6f);

            // a fair player: its soldier is named on the screen, its moves at running speed pass
            NetworkPlayerCtrl fair = AnotherPlayer();
            Do("wait 0.5");
            // its client's requests, the stats' before the id's: the player lists stay index-parallel
            fair.CallCmdCreatPlayerStats("Fair");
            fair.CallCmdCreatPlayerID();
            // The host's netId comes first, then the new player's.
            Assert.Equal(new[] { NetworkPlayerCtrl.networkCtrl.netId, fair.netId }, DataTemp.dataTemp.playerStats.Select(p => p.networkID));
            Assert.Equal(DataTemp.dataTemp.playerStats.Select(p => p.networkID), DataTemp.dataTemp.playerID);
            Assert.Equal(2, DataTemp.dataTemp.playerPos.Count);
            fair.CallCmdStartTpsPlayer("UMP45", "M870", start, "Fair", 0f, 0, 0);
            Do("wait 1");
            fair.CallCmdClientPlayerSyncPos(start);
            Do("wait 2");
            // A 10 m move after about 2 s is roughly 5 m/s, which must not trip the check.
            fair.CallCmdClientPlayerSyncPos(start + new Vector3(0f, 0f, 10f));
            Do("wait 1.5");
            Assert.False(DataTemp.dataTemp.BlackListCheck(fair.netId));
            Assert.Equal(100f, UnitOf(fair).hp);
            Assert.Equal(new[] { "Fair" }, GameObject.Find("/Player/Canvas/PlayerNames").GetComponentsInChildren<Text>().Select(t => t.text));

            // its soldier dies and it takes another 50 m away: the move to the new soldier is no speed hack
            UnitOf(fair).Damaged(1000f);
            fair.CallCmdStartTpsPlayer("UMP45", "M870", start + new Vector3(0f, 0f, 60f), "Fair", 0f, 0, 0);
            Do("wait 1");
            // The sync to the new soldier comes right after it spawns and still passes.
            fair.CallCmdClientPlayerSyncPos(start + new Vector3(0f, 0f, 60f));
            Assert.False(DataTemp.dataTemp.BlackListCheck(fair.netId));

            // speed hack: 60 m in a second
            fair.CallCmdClientPlayerSyncPos(start + new Vector3(0f, 0f, 120f));
            Assert.True(DataTemp.dataTemp.BlackListCheck(fair.netId));
            Do("wait 1.5");
            Assert.Null(UnitOf(fair));
            // Removing the unit also removes its name label.
            Assert.Empty(GameObject.Find("/Player/Canvas/PlayerNames").GetComponentsInChildren<Text>());

            // weight hack: a loadout heavier than the rules allow
            NetworkPlayerCtrl heavy = AnotherPlayer();
            Do("wait 0.5");
            heavy.CallCmdStartTpsPlayer("Minigun", "RPG7", start, "Heavy", 0.9f, 0, 10);
            // The loadout alone flags this player, with no position sync at all; the unit is gone
            // 4 s later.
            Assert.True(DataTemp.dataTemp.BlackListCheck(heavy.netId));
            Do("wait 4");
            Assert.Null(UnitOf(heavy));

            // The blacklist touches only the two cheaters: the host is not flagged and keeps full
            // hp, and AI soldiers stay alive.
            Assert.False(DataTemp.dataTemp.BlackListCheck(NetworkPlayerCtrl.networkCtrl.netId));
            Assert.Equal(100f, host.hp);
            Assert.Contains(DataTemp.dataTemp.soldierPool, s => s.GetAIControlled && s.hp > 0);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AShotSoundsOnlyWhenSoundIsOn()
        {
            Match(0);
            PlayerState soldier = TakeSoldier();
            Do("axis Aim 1", "axis Aim 0", "axis Fire1 1", "wait 0.05", "axis Fire1 0");
            // With the default settings, a shot leaves the gun's AudioSource playing.
            Assert.True(soldier.gunScript.GetComponent<AudioSource>().isPlaying);

            Restart();
            // The setting is changed between the restart and the match, so it applies to the new
            // match.
            Do("SettingMenu.TurnOnTheSettingMenu", "SettingMenu.Sound 1", "SettingMenu.TurnOffTheSettingMenu");
            Match(0);
            soldier = TakeSoldier();
            Do("axis Aim 1", "axis Aim 0", "axis Fire1 1", "wait 0.05", "axis Fire1 0");
            // The lower ammo proves a shot was fired, so the silent AudioSource is not caused by a
            // missed shot.
            Assert.True(soldier.gunScript.ammo < soldier.gunScript.ammoDefault);
            Assert.False(soldier.gunScript.GetComponent<AudioSource>().isPlaying);
            Assert.Empty(exceptions);
        }
    }
}
