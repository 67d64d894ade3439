using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // Checkpoint mode, evacuation mode, the end of a round and the next one, as the host plays them.
    public class RoundTests : Play
    {
        const string Result = "/Player/Canvas/WaveCompleteUI/Text";
        /// <summary>
        /// Ends in a slash, so each part of the board is named by appending a child name to it.
        /// </summary>
        const string Board = "/Player/Canvas/RecordBoard/";

        // The text shown, or null when it is not on the screen (the record board's result between rounds).
        new static string Shown(string path)
        {
            // GameObject.Find skips inactive objects, so a hidden text reads as null rather than
            // as its last string.
            GameObject shown = GameObject.Find(path);
            return shown ? shown.GetComponent<Text>().text : null;
        }

        // The soldier the player drives (PlayerState tags it "Player").
        static PlayerState Me()
        {
            // Null when no object tagged "Player" has a PlayerState, as after the soldier dies.
            return Array.Find(UnityEngine.Object.FindObjectsOfType<PlayerState>(), u => u.CompareTag("Player"));
        }

        // Takes a soldier as the round opens: the weapon menu shows 5 s after the round starts.
        static void TakeASoldier()
        {
            // The 6 s cover the menu's 5 s with a margin; the 2 s after Apply let the takeover
            // finish before Me() is read.
            Do("wait 6", "WeaponAllocateMenu.Apply", "wait 2");
            Assert.True(Me() != null, "no soldier taken");
        }

        // Walks the soldier (facing +z) along one axis until it is there, as a player watching the screen.
        static void Walk(string axis, float to)
        {
            // The position on the walked axis: x for "Horizontal", z for any other axis.
            Func<float> at = () => axis == "Horizontal" ? Me().transform.position.x : Me().transform.position.z;
            // The direction is fixed once, at the start. Mathf.Sign gives 1 for 0, but then the
            // loop does not run.
            float sign = Mathf.Sign(to - at());
            Do("axis " + axis + " " + sign);
            // Stops within 0.5 of the target, once past it (the product turns negative), or after
            // 400 x 0.1 s = 40 s.
            for (int i = 0; i < 400 && (to - at()) * sign > 0.5f; i++)
            {
                Do("wait 0.1");
            }
            // Releases the axis, or the soldier keeps walking into the next step.
            Do("axis " + axis + " 0");
        }

        // Plays until the round's result shows.
        static string UntilTheRoundEnds(float seconds)
        {
            // Waits up to 3 s for the round to begin; called earlier, the next loop would end at
            // once and read no result.
            for (int i = 0; i < 30 && !WaveManager.waveManagerScript.waveStarted; i++)
            {
                Do("wait 0.1");
            }
            // Polled every 0.5 s, and returns as soon as the round stops.
            for (float t = 0f; t < seconds && WaveManager.waveManagerScript.waveStarted; t += 0.5f)
            {
                Do("wait 0.5");
            }
            // Null if the result text is not showing when the time runs out.
            return Shown(Result);
        }

        // The host's rules in Sandbox: the rules menu opened, dropdowns picked, applied, closed.
        static void Rules(params string[] picks)
        {
            // "VictoryTrigger 3" becomes "RulesMenu.ChangeVictoryTrigger 3".
            ApplyRules(Array.ConvertAll(picks, pick => "RulesMenu.Change" + pick));
        }

        [Fact]
        public void CheckpointsCapturedInTurnWinTheRoundForHumans()
        {
            Match(0);
            TakeASoldier();
            // The first point is at (61, 61): three points at the start, two left once it is
            // taken.
            Walk("Horizontal", 61f);
            Walk("Vertical", 61f);
            // 4 s for the capture to register.
            Do("wait 4");
            Assert.Equal(2, CheckPointManager.singleton.GetCheckpointRemain);
            Assert.Equal("Checkpoint captured", Shown("/Player/Canvas/Attention"));

            // the next point is taken only by a soldier standing at it
            Walk("Horizontal", 90f);
            Walk("Vertical", 110f);
            Do("wait 4");
            Assert.Equal(1, CheckPointManager.singleton.GetCheckpointRemain);
            Walk("Vertical", 150f);
            Walk("Horizontal", 130f);
            // 20 s into the last point's 30 s the round must still be running; the next 40 s cover
            // the rest.
            Do("wait 20");
            Assert.True(WaveManager.waveManagerScript.waveStarted, "the last point takes 30 s");
            string end = UntilTheRoundEnds(40f);
            // The message reports where the soldier is, or that it is dead, since Me() can be null
            // here.
            Assert.True(end == "HUMAN WIN", end + " remain " + CheckPointManager.singleton.GetCheckpointRemain + " me " + (Me() ? Me().transform.position + " hp " + Me().hp : "dead") + " started " + WaveManager.waveManagerScript.waveStarted + " t " + Time.time);
            Assert.Equal(0, CheckPointManager.singleton.GetCheckpointRemain);
            Assert.True(GameObject.Find("/HelicopterAnimCtrl/Helicopter") != null, "the helicopter of checkpoint mode");
            Assert.Empty(exceptions);
        }

        [Fact]
        public void EvacuationGateFallsBackAndTheNukeSparesOnlyTheEvacuated()
        {
            // the gates are the Infection preset's victory; in Sandbox with humans only (the spawner that follows
            // the players set to humans) and three soldiers at a time
            Match(4);
            // Opens the spawn menu, picks unit type 2 and spawn type 2, and closes it again.
            Do("PlayerControl.UnitSpawnMenuOnClick", "UnitSpawnMenu.ChangeUnitType 2", "UnitSpawnMenu.ChangeSpawnType 2", "PlayerControl.UnitSpawnMenuOnClick");
            Rules("VictoryTrigger 3", "FreeSpawnUnit 1", "HumanTotalAmount 1");
            TakeASoldier();
            // Before the gate falls there is a Defend count and no helicopter.
            Assert.StartsWith("Defend 5", Shown("/Player/Canvas/BaseUI/GateUI(Clone)/Text"));
            Assert.Null(GameObject.Find("/HelicopterAnimCtrl/Helicopter"));

            Walk("Vertical", 90f);
            Walk("Horizontal", 110f);
            Walk("Vertical", 140f);
            // Up to 60 s, checked every 0.5 s, for the gate to fall.
            for (int i = 0; i < 120 && Shown("/Player/Canvas/Attention") != "The gate has fallen, fall back!"; i++)
            {
                Do("wait 0.5");
            }
            Assert.Equal("Evacuate 120s", Shown("/Player/Canvas/BaseUI/GateUI(Clone)/Text"));
            Assert.True(GameObject.Find("/HelicopterAnimCtrl/Helicopter") != null, "the helicopter comes for the last point");
            // Taken before the countdown ends, since the nuke decides who lives; it holds every
            // soldier but the player's.
            PlayerState[] leftBehind = DataTemp.dataTemp.soldierPool.FindAll(s => s != Me()).ToArray();
            Assert.NotEmpty(leftBehind);

            // Up to 130 s, one per second, for the 120 s countdown to reach its last second; the
            // 0.1 s after it let the nuke go off.
            for (int i = 0; i < 130 && Shown("/Player/Canvas/BaseUI/GateUI(Clone)/Text") != "Evacuate 1s"; i++)
            {
                Do("wait 1");
            }
            Do("wait 0.1");
            Assert.True(GameObject.Find("/Player/Canvas/SoldierUI/NukeEffectUI") != null, "the nuke warning");
            Assert.Equal("HUMAN WIN", UntilTheRoundEnds(3f));
            Assert.All(leftBehind, s => Assert.True(s.hp <= 0f, "a soldier left behind lives"));
            Assert.True(Me() != null && Me().hp > 0, "the evacuated soldier lives");
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AWonRoundShowsTheRecordBoardSavesTheProfileAndTheRestartBeginsTheNext()
        {
            // Sandbox: one fast zombie against the AI squads, the round won when it is wiped out
            Match(4);
            Rules("VictoryTrigger 1", "SpawnLocation 0", "ZombieTotalAmount 0", "ZombieStartTime 0", "ZombieSpeed 2", "HumanStartTime 0", "HumanTotalAmount 1");
            // Deleted first, so the file found afterwards can only come from this round's save;
            // File.Delete does not throw when the file is absent.
            string profile = Path.Combine(Application.persistentDataPath, "DataBase.dat");
            File.Delete(profile);
            string end = UntilTheRoundEnds(180f);
            Assert.True(end == "HUMAN WIN", "zombies " + DataTemp.dataTemp.zombiePool.Count + " " + string.Join(";", DataTemp.dataTemp.zombiePool.ConvertAll(z => z.transform.position + " hp " + z.hp)) + " left " + AISystem.aiSystemSript.aiMain.GetZombieTotalAmount + " soldiers " + string.Join(";", DataTemp.dataTemp.soldierPool.ConvertAll(z => z.transform.position.ToString())));
            // The board is not up at the moment the round ends; it shows within 5 s.
            Assert.Null(Shown(Board + "Result"));

            Do("wait 5");
            Assert.Equal("Victory", Shown(Board + "Result"));
            Assert.Equal(DataBase.playerName, Shown(Board + "Content/PlayerElementUI(Clone)/Name"));
            Assert.Equal("Isolated - Sandbox - Easy 1", Shown(Board + "Detail"));
            Assert.Equal("EXP: 0", Shown(Board + "Exp"));
            Assert.True(File.Exists(profile), "the profile saved at the round's end");
            Assert.Null(GameObject.Find(Board + "Buttons"));

            // 10 s after the end the host resets; 1 s for the next round to begin.
            Do("wait 5", "WaveManager.ResetRound", "wait 1");
            Assert.Null(Shown(Board + "Result"));
            Assert.Equal("Round 2", Shown("/Player/Canvas/WaveStartUI/Text"));
            Assert.True(WaveManager.waveManagerScript.waveStarted);
            Assert.Equal(2, WaveManager.waveManagerScript.wavesVictory);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ARoundEndsOnHumansWipedOutOnTimeOutAndOnTheManualReset()
        {
            Match(4);
            Rules("DefeatTrigger 1", "SpawnLocation 0", "HumanStartTime 0", "HumanTotalAmount 0", "ZombieStartTime 5", "FreeSpawnUnit 1");
            TakeASoldier();
            // With no humans in the rules, deleting the one soldier wipes the humans out.
            Do("PlayerControl.DeleteSelf");
            Assert.Equal("ZOMBIE WIN", UntilTheRoundEnds(5f));
            Do("wait 5");
            Assert.Equal("Defeat", Shown(Board + "Result"));

            // nothing spawns, no trigger but the clock: its end wins for the side the rules give it to
            Rules("DefeatTrigger 0", "SpawnLocation 2", "Time 0", "TimeOverTrigger 1");
            Do("wait 1");
            Assert.Equal("Round 2", Shown("/Player/Canvas/WaveStartUI/Text"));
            // With "Time 0" the clock runs 5 minutes. The round is still on at 295 s, so the 10 s
            // window takes in its end.
            Do("wait 295");
            Assert.True(WaveManager.waveManagerScript.waveStarted, "5 minutes");
            Assert.Equal("HUMAN WIN", UntilTheRoundEnds(10f));

            // the manual reset: no record board, the next round 5 s later
            Do("wait 10", "WaveManager.ResetRound", "wait 1");
            Assert.Equal("Round 3", Shown("/Player/Canvas/WaveStartUI/Text"));
            // A reset from the rules menu ends the round as "RoundOver".
            Do("PlayerControl.RulesMenuOnClick", "PlayerControl.RulesMenuReset");
            Assert.Equal("RoundOver", UntilTheRoundEnds(1f));
            // The 6 s cover the 5 s until the next round, and the board never shows.
            Do("wait 6");
            Assert.Null(Shown(Board + "Result"));
            Assert.Equal("Round 4", Shown("/Player/Canvas/WaveStartUI/Text"));
            Assert.Empty(exceptions);
        }
    

        // The soldier aims and shoots zombies stood on its crosshair at head height until it has killed that many more.
        static void Kill(int more)
        {
            // The total to reach, not a number of shots.
            int kills = MyStats().kill + more;
            // Aim is toggled on, then the view is tilted down for one frame so the crosshair
            // reaches a head.
            Do("axis Aim 1", "axis Aim 0", "axis Mouse Y -1", "axis Mouse Y 0");
            // At most 200 tries of about a third of a second each.
            for (int i = 0; i < 200 && MyStats().kill < kills; i++)
            {
                EnemyState zombie = DataTemp.dataTemp.zombiePool.Find(z => z.hp > 0);
                // False both for null and for a destroyed zombie.
                if (zombie)
                {
                    // 1.65 is head height, where a hit counts as a head shot.
                    OnCrosshair(zombie, 1.65f);
                    // A 0.03 s pull fires a single shot.
                    Do("axis Fire1 1", "wait 0.03", "axis Fire1 0");
                }
                Do("wait 0.3");
            }
            Assert.Equal(kills, MyStats().kill);
        }

        [Fact]
        public void TheRoundsScoreGivesExpByDifficultyHalvedOnDefeatAndGoesOntoTheStacks()
        {
            // solo (all features bought) survival on Nightmare: the player's soldier is the only human
            UnityEngine.Random.InitState(3);
            Menu();
            UnityEngine.Purchasing.Store.AnswerPaidForTest(true);
            Do("StartMenu.InventoryMenu 1", "InventoryMenu.ShowOtherPanel", "InventoryItem.BuyItem AllFeatures", "StartMenu.InventoryMenu 0");
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.ChangeMode 1", "StartMenu.ChangeDifficulty 2", "StartMenu.SoloMode 1", "StartMenu.StartGame", "wait 2");
            TakeASoldier();
            Kill(3);
            int exp = DataBase.dataBaseScript.playerExp;
            // Z kills the soldier; in solo it is the only human, so the zombies win.
            Do("key Z");
            Assert.Equal("ZOMBIE WIN", UntilTheRoundEnds(5f));
            Do("wait 5");
            Assert.Equal("Defeat", Shown(Board + "Result"));
            int score = int.Parse(Shown(Board + "Content/PlayerElementUI(Clone)/Score"));
            // enough to tell the factors apart: score x (1 + 0.25 x Nightmare's 2), halved for the defeat
            Assert.True(score >= 3, "score " + score);
            // Example: a score of 7 gives (int)10.5 = 10, halved to 5.
            int gained = (int)(score * 1.5f) / 2;
            Assert.Equal("EXP: " + gained, Shown(Board + "Exp"));
            Assert.Equal(exp + gained, DataBase.dataBaseScript.playerExp);

            // the round's stats go onto the stacks; the board shows both together
            DataTemp.PlayerStats first = MyStats();
            // Kept as plain numbers, because MyStats() is read anew after the reset.
            int kills = first.kill, money = first.money;
            Do("wait 5", "WaveManager.ResetRound", "wait 1");
            // A new round zeroes the counters and moves the old values onto the stacks.
            Assert.Equal(0, MyStats().kill);
            Assert.Equal(kills, MyStats().killStack);
            Assert.Equal(money, MyStats().moneyStack);
            TakeASoldier();
            Kill(1);
            // Opens the board during the round.
            Do("wait 1", "RecordBoard.RecordBoardButtonClick");
            // The board adds the stacked kills to this round's one.
            Assert.Equal((kills + 1).ToString(), Shown(Board + "Content/PlayerElementUI(Clone)/Kill"));
            Assert.True(int.Parse(Shown(Board + "Content/PlayerElementUI(Clone)/Score")) > score);

            Restart();
            // The gained exp survives Restart.
            Assert.Equal(exp + gained, DataBase.dataBaseScript.playerExp);
            Assert.Empty(exceptions);
        }
    }
}
