using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // The match's rules, zombie waves and AI squads, played as host from the menu.
    public class WaveTests : Play
    {
        // The AI's random picks (patrol points, group sizes, zombie types) the same on every run.
        public WaveTests()
        {
            // xUnit builds a new instance for every test, so this seed is set again before each
            // one.
            UnityEngine.Random.InitState(1);
        }

        static RulesMenu Rules => RulesMenu.singleton;
        static DataTemp Temp => DataTemp.dataTemp;

        static int ZombiesShown => int.Parse(Shown("/Player/Canvas/SoldierUI/ZombieAmount"));

        // Plays simulated time until the thing is seen, at most the bound.
        static bool Until(Func<bool> seen, float seconds)
        {
            // The check runs before each 0.5 s step, so nothing is played if it already holds; a 3
            // s bound is at most 6 steps.
            for (float t = 0f; t < seconds && !seen(); t += 0.5f)
            {
                StandIn.Play(0.5f);
            }
            // Checked once more so a sighting after the last step still counts.
            return seen();
        }

        // Plays simulated time and gives the most of something seen meanwhile.
        static int MostOver(Func<int> count, float seconds)
        {
            // The count before any time is played is included in the maximum.
            int most = count();
            // The whole time is always played; with samples every 0.25 s, an 8 s run takes 32 of
            // them, and a peak between samples is not seen.
            for (float t = 0f; t < seconds; t += 0.25f)
            {
                StandIn.Play(0.25f);
                most = Math.Max(most, count());
            }
            return most;
        }

        [Fact]
        public void SandboxHostChangesTheRulesAndApplyRestartsTheRoundWithThem()
        {
            Match(4);
            Assert.Equal(RulesMenu.Preset.Sandbox, Rules.preset);
            // Sandbox spawns only from the player's own spawners: the map's stay idle.
            Do("wait 7");
            // Sandbox starts with spawn location 2.
            Assert.Equal(2, Rules.spawnLoc);
            Assert.Empty(Temp.zombiePool);
            Assert.Empty(Temp.soldierPool);

            Do("PlayerControl.RulesMenuOnClick");
            Assert.True(PlayerControl.singleton.rulesMenu.activeInHierarchy);
            Assert.Equal(1, DataBase.dataBaseScript.cursorMenus);
            Do("RulesMenu.ChangeSpawnLocation 0", "RulesMenu.ChangeZombieStartTime 2", "RulesMenu.ChangeHumanStartTime 0");
            // picked, not yet applied
            Assert.Equal(2, Rules.spawnLoc);
            Do("RulesMenu.ApplyRulesData", "PlayerControl.RulesMenuOnClick");
            Assert.False(PlayerControl.singleton.rulesMenu.activeInHierarchy);
            Assert.Equal(0, DataBase.dataBaseScript.cursorMenus);
            Assert.Equal(0, Rules.spawnLoc);
            // Zombie start time choice 2 is 10 s.
            Assert.Equal(10, Rules.zbStartTime);

            // The round restarts with them: soldiers at once, zombies after the new 10 s.
            Assert.True(Until(() => Temp.soldierPool.Count > 0, 3f));
            Assert.Empty(Temp.zombiePool);
            // The 12 s bound leaves 2 s past the new 10 s start.
            Assert.True(Until(() => Temp.zombiePool.Count > 0, 12f));

            // Reset ends the round at once; 5 s later the next one starts afresh.
            Do("PlayerControl.RulesMenuOnClick", "PlayerControl.RulesMenuReset");
            Assert.False(WaveManager.waveManagerScript.waveStarted);
            Assert.Equal("RoundOver", Shown("/Player/Canvas/WaveCompleteUI/Text"));
            // 6 s covers the 5 s pause between rounds.
            Do("wait 6");
            Assert.True(WaveManager.waveManagerScript.waveStarted);
            Assert.Equal("Round 2", Shown("/Player/Canvas/WaveStartUI/Text"));
            Assert.Empty(Temp.zombiePool);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void PresetsFollowTheModeTheDifficultyAndSoloAndOnlySandboxOffersTheRules()
        {
            // Solo is locked until all features are bought (a paid purchase, as the store answers it).
            Menu();
            Store.AnswerPaidForTest(true);
            Do("StartMenu.InventoryMenu 1", "InventoryMenu.ShowOtherPanel", "InventoryItem.BuyItem AllFeatures");
            Assert.True(DataBase.dataBaseScript.allFeaturesTmp);

            Restart();
            Match(0, 0);
            Assert.Equal(RulesMenu.Preset.CheckPoint, Rules.preset);
            Assert.Equal(new[] { RulesMenu.VictoryT.HuCaptured }, Rules.victoryTrigger);
            Assert.Equal(5, Rules.zbStartTime);
            Assert.Equal(200, Rules.zbTotalAmount);
            // Outside Sandbox the host has no rules button.
            Assert.False(Ui.Run("PlayerControl.RulesMenuOnClick"));
            Assert.False(PlayerControl.singleton.rulesMenu.activeSelf);

            Restart();
            Match(1, 0);
            Assert.Equal(RulesMenu.Preset.Survival, Rules.preset);
            Assert.Equal(new[] { RulesMenu.VictoryT.ZbWipedOut }, Rules.victoryTrigger);
            Assert.Equal(20, Rules.zbStartTime);
            // Survival on the first difficulty asks for 100 zombies, half the 200 asked for with
            // difficulty 2.
            Assert.Equal(100, Rules.zbTotalAmount);
            Assert.Equal(200, Rules.zbHp[0]);
            Assert.Equal(5, Rules.huTotalAmount);
            Assert.Equal(1, Rules.weaponSpawn);
            Assert.Equal(3, Rules.huAmountPerWave);

            // Survival, Nightmare, solo: more and tougher zombies; a solo player gets one soldier and no spare weapons.
            Restart();
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.SoloMode 1", "StartMenu.ChangeMode 1", "StartMenu.ChangeDifficulty 2", "StartMenu.StartGame", "wait 2");
            Assert.True(DataBase.dataBaseScript.soloMode);
            Assert.Equal(RulesMenu.Preset.Survival, Rules.preset);
            Assert.Equal(200, Rules.zbTotalAmount);
            Assert.Equal(400, Rules.zbHp[0]);
            Assert.Equal(1, Rules.huTotalAmount);
            Assert.Equal(0, Rules.weaponSpawn);
            Assert.Equal(3, Rules.huAmountPerWave);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SpawningStopsAtTheUnitCapAndAtTheWaveAndTotalZombieAmounts()
        {
            Match(4);

            // 20 units at most: 40 zombies a wave are asked for, the soldiers and zombies stop at 20.
            ApplyRules("RulesMenu.ChangeSpawnLocation 0", "RulesMenu.ChangeZombieStartTime 0", "RulesMenu.ChangeHumanStartTime 0",
                "RulesMenu.ChangeMaxUnitsAmount 0", "RulesMenu.ChangeZombieAmountPerWave 4");
            // Exactly 20: the cap is reached and never passed.
            Assert.Equal(20, MostOver(() => Temp.soldierPool.Count + Temp.zombiePool.Count, 8f));
            Assert.NotEmpty(Temp.soldierPool);

            // 80 units, 5 zombies a wave: no more than 5 at a time.
            ApplyRules("RulesMenu.ChangeMaxUnitsAmount 3", "RulesMenu.ChangeZombieAmountPerWave 0");
            Assert.Equal(5, MostOver(() => Temp.zombiePool.Count, 6f));

            // 5 zombies in all: once they are sent no more come, and the HUD counts only those left.
            ApplyRules("RulesMenu.ChangeZombieTotalAmount 1", "RulesMenu.ChangeZombieAmountPerWave 2");
            Assert.Equal(5, MostOver(() => Temp.zombiePool.Count, 6f));
            // Zombies still to be sent, not those alive.
            Assert.Equal(0, AISystem.aiSystemSript.aiMain.GetZombieTotalAmount);
            Assert.InRange(ZombiesShown, 0, 5);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SurvivalSpawnersSendZombieGroupsThatChaseAndHurtTheSoldiers()
        {
            Match(1, 2);
            // The HUD starts at the preset's total, 200 for Nightmare Survival.
            Assert.Equal(200, ZombiesShown);
            Vector3[] spawners = UnityEngine.Object.FindObjectsOfType<Spawner>().Select(s => s.transform.position).ToArray();

            // Nightmare: nothing until the preset's 20 s, then groups from the map's spawners, at most 20 a wave.
            Do("wait 17");
            Assert.Empty(Temp.zombiePool);
            Assert.True(Until(() => Temp.zombiePool.Count > 0, 6f));
            // Checked as soon as the first zombies appear, before they move more than 3 units from
            // a spawner.
            Assert.All(Temp.zombiePool, z => Assert.Contains(spawners, p => Vector3.Distance(p, z.transform.position) < 3f));
            Assert.InRange(MostOver(() => Temp.zombiePool.Count, 3f), 1, 20);

            // They run at the soldiers and hurt them.
            Assert.True(Until(() => Temp.soldierPool.Any(s => s.hp < 100f && Temp.zombiePool.Any(z => Vector3.Distance(z.transform.position, s.transform.position) < 3f)), 20f), "no soldier was hurt");
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AiSquadsShootTheZombiesAndFallToThem()
        {
            Match(4);
            // Fast hard-hitting zombies (type 5, the one the others fall back to) against squads that stay with the player.
            ApplyRules("RulesMenu.ChangeSpawnLocation 0", "RulesMenu.ChangeZombieStartTime 0", "RulesMenu.ChangeHumanStartTime 0",
                "RulesMenu.ChangeZombieType 4", "RulesMenu.ChangeZombieHp 7",
                "RulesMenu.ChangeZombieDamage 6", "RulesMenu.ChangeZombieSpeed 2", "RulesMenu.ChangeHumanType 4", "RulesMenu.ChangeHumanAiBehaviour 1");
            Assert.True(Until(() => Temp.soldierPool.Count > 0, 3f));
            // Read once soldiers are out, so a lower HUD count later means soldiers were lost.
            int soldiers = int.Parse(Shown("/Player/Canvas/SoldierUI/HumanAmount"));
            Assert.All(Temp.soldierPool, s => Assert.True(s.GetAIControlled));

            // The squads see them coming and shoot them down...
            Assert.True(Until(() => ZombiesShown < 999, 25f), "no zombie was killed");
            // ...and the zombies kill soldiers.
            Assert.True(Until(() => int.Parse(Shown("/Player/Canvas/SoldierUI/HumanAmount")) < soldiers, 20f), "no soldier died");
            Assert.Empty(exceptions);
        }
    }
}
