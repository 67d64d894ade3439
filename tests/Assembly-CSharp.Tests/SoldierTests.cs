using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // The loadout and taking a soldier, the soldier's controls, the zombie player; and the rules they rest on.
    public class SoldierTests : Play
    {
        static string Hud(string path)
        {
            // The soldier HUD's texts, null while hidden.
            return Shown("/Player/Canvas/SoldierUI/" + path);
        }

        static string Held(PlayerState soldier)
        {
            // The held gun's name without Unity's "(Clone)" suffix.
            return soldier.gunScript.name.Replace("(Clone)", "");
        }

        // Zombies that have spawned and are past their spawn invincibility (1.2 s).
        static EnemyState[] Zombies(int count)
        {
            // Up to 30 s for enough living zombies to be present.
            for (int i = 0; i < 30 && DataTemp.dataTemp.zombiePool.Count(z => z.hp > 0) < count; i++)
            {
                Do("wait 1");
            }
            // The 1.5 s outlast the 1.2 s of spawn invincibility.
            Do("wait 1.5");
            EnemyState[] zombies = DataTemp.dataTemp.zombiePool.Where(z => z.hp > 0).Take(count).ToArray();
            // Fails if fewer than count zombies are alive after the wait.
            Assert.Equal(count, zombies.Length);
            return zombies;
        }

        static int PlayerSoldiers()
        {
            // The soldiers the player drives: not AI-controlled and carrying the player's network
            // id.
            return DataTemp.dataTemp.soldierPool.Count(s => !s.GetAIControlled && s.unitNetID == NetworkPlayerCtrl.networkCtrl.netId);
        }

        [Fact]
        public void TheLoadoutChosenInTheMenuIsTheSoldierThePlayerTakesOver()
        {
            Match(1);
            // The weapon menu shows 5 s after the round starts.
            Do("wait 5");
            Assert.True(WeaponAllocateMenu.singleton.menu.activeInHierarchy);
            // A weight of 3 to spend at the start.
            Assert.Equal("3", WeaponAllocateMenu.singleton.weightText.text);

            // secondary DesertEagle (1 lighter than the M870), +20% resistance, +1 perk: 1 left, so back on the primary
            // only weapons up to the M4A1's weight + 1 can be picked; AK12 (as heavy as the M4A1) can
            Do("WeaponAllocateMenu.SelectSecondary", "WeaponAllocateMenu.ChangeWeapon 10",
               "WeaponAllocateMenu.SelectResistance", "WeaponAllocateMenu.AddResistanceFactor", "WeaponAllocateMenu.AddResistanceFactor",
               "WeaponAllocateMenu.SelectPerk", "WeaponAllocateMenu.AddPerkFactor", "WeaponAllocateMenu.SelectPrimary");
            Assert.Equal("1", WeaponAllocateMenu.singleton.weightText.text);
            // The RPG7 is heavier than the 1 left allows, so its button is disabled.
            Assert.False(GameObject.Find("WeaponList/RPG7").GetComponent<Button>().interactable);
            // Weapon 5 is the AK12. It is as heavy as the M4A1, so the weight left stays at 1.
            Do("WeaponAllocateMenu.ChangeWeapon 5");
            Assert.Equal("1", WeaponAllocateMenu.singleton.weightText.text);
            Assert.Equal("AK12", WeaponAllocateMenu.singleton.primaryText.text);
            Assert.Equal("20%", WeaponAllocateMenu.singleton.resistanceText.text);

            PlayerState soldier = TakeSoldier();
            Assert.False(WeaponAllocateMenu.singleton.menu.activeInHierarchy);
            // No menu holds the cursor once the soldier is taken.
            Assert.Equal(0, DataBase.dataBaseScript.cursorMenus);
            Assert.True(PlayerControl.soldierControlled);
            Assert.Equal(1, PlayerSoldiers());
            // No takeover is left pending.
            Assert.Null(DataTemp.dataTemp.replacingController);
            Assert.Equal("AK12", soldier.selectGunTemp);
            Assert.Equal("DesertEagle", soldier.secondaryTemp);
            Assert.Equal("AK12", Held(soldier));
            // 20% resistance as 0.2, compared to 3 decimal places.
            Assert.Equal(0.2f, soldier.GetResistance, 3);
            Assert.Equal(1, soldier.perkFactor);
            // A full AK12 magazine.
            Assert.Equal("30", Hud("Gun/Ammo"));
            Assert.Equal("100", Hud("PlayerHPUI/PlayerHP"));

            // with no dropped gun at hand, Replace swaps nothing
            Assert.False(PlayerControl.singleton.replaceWeaponUI.activeSelf);
            Do("axis Replace 1", "axis Replace 0", "wait 1");
            Assert.Equal("AK12", Held(soldier));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void TheSoldierMovesLooksAimsFiresSwitchesThrowsAndOnDeathTheCameraTurnsObserver()
        {
            Match(1);
            PlayerState soldier = TakeSoldier();
            Vector3 start = soldier.transform.position;

            // forward without aiming runs
            Do("axis Vertical 1", "wait 1", "axis Vertical 0");
            // One second's run covers 4 to 8 m.
            Assert.InRange(Vector3.Distance(start, soldier.transform.position), 4f, 8f);

            float yaw = soldier.transform.eulerAngles.y;
            // One frame of Mouse X must turn the soldier.
            Do("axis Mouse X 1", "axis Mouse X 0");
            Assert.NotEqual(yaw, soldier.transform.eulerAngles.y);

            // not aiming, Fire1 is a melee swing: no shot
            Do("axis Fire1 1", "axis Fire1 0");
            Assert.Equal("30", Hud("Gun/Ammo"));

            CameraCollider sight = Camera.main.GetComponent<CameraCollider>();
            // One press toggles aiming on.
            Do("axis Aim 1", "axis Aim 0");
            Assert.True(sight.aimming);
            Do("axis Fire1 1", "wait 0.5", "axis Fire1 0");
            // 0.5 s of fire spends 3 to 10 of the 30 rounds.
            Assert.InRange(int.Parse(Hud("Gun/Ammo")), 20, 27);

            // Switch brings out the secondary, an M870 holding 7 rounds.
            Do("axis Switch 1", "axis Switch 0", "wait 0.5");
            Assert.Equal("M870", Held(soldier));
            Assert.Equal("7", Hud("Gun/Ammo"));

            // a grenade of the profile's equipment (the default profile's is the incendiary), credited to the player
            Do("axis Item01 1", "axis Item01 0", "wait 0.5");
            Assert.Contains(Object.FindObjectsOfType<ObjectDestory>(), d => (d.grenade || d.incendiary) && d.unitNetID == NetworkPlayerCtrl.networkCtrl.netId);
            // the round's one grenade is spent: the key again throws nothing
            Do("axis Item01 1", "axis Item01 0", "wait 0.5");
            Assert.Single(Object.FindObjectsOfType<ObjectDestory>(), d => d.grenade || d.incendiary);
            // a client's throw, as its command reaches the server, is credited to its thrower too
            NetworkPlayerCtrl net = NetworkPlayerCtrl.networkCtrl;
            Transform eye = Camera.main.transform;
            // Called as the server would be on a client's command, with the thrower's id passed
            // in.
            net.CallCmdClientThrowGrenade(soldier.grenadePoint.position, eye.forward * 60f, eye.position, eye.rotation, "Incendiary", net.netID);
            Do("wait 0.5");
            // The first throw and this one, both credited to the player.
            Assert.Equal(2, Object.FindObjectsOfType<ObjectDestory>().Count(d => d.incendiary && d.unitNetID == net.netId));

            Do("key Z", "wait 0.5");
            Assert.Null(PlayerControl.player);
            Assert.False(PlayerControl.soldierControlled);
            Assert.Equal(0, PlayerSoldiers());
            Assert.False(GameObject.Find("/Player/Canvas/SoldierUI/PlayerHPUI"));
            // The camera becomes the observer, a rigidbody whose name starts with "Observer".
            Assert.NotNull(Object.FindObjectsOfType<Rigidbody>().FirstOrDefault(r => r.name.StartsWith("Observer")));
            Assert.False(MyStats().isAlive);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AnEmptyMagazineReloadsByItselfAndReloadRefillsOnlyAPartOne()
        {
            Match(1);
            PlayerState soldier = TakeSoldier();
            Do("axis Aim 1", "axis Aim 0");

            // a full magazine: Reload does nothing
            Do("axis Reload 1", "axis Reload 0", "wait 0.1");
            // A full magazine does not start a reload.
            Assert.False(soldier.gunScript.isReloading);

            // 30 rounds at 0.1 s: empty after 3 s, then 2.5 s of reloading
            Do("axis Fire1 1", "wait 3.5");
            Assert.Equal("0", Hud("Gun/Ammo"));
            // Released after the magazine ran dry; 2.5 s of reload fill it.
            Do("axis Fire1 0", "wait 2.5");
            Assert.Equal("30", Hud("Gun/Ammo"));

            // Fire leaves the magazine part spent, then Reload is pressed.
            Do("axis Fire1 1", "wait 0.5", "axis Fire1 0", "axis Reload 1", "axis Reload 0");
            // Still refilling right after the key.
            Assert.NotEqual("30", Hud("Gun/Ammo"));
            // The 2.6 s cover the 2.5 s reload.
            Do("wait 2.6");
            Assert.Equal("30", Hud("Gun/Ammo"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AHeadShotDoesThreeTimesTheDamageOfABodyShot()
        {
            // Fixed random rolls, so the same zombies spawn the same way on each run.
            Random.InitState(3);
            Match(0);
            PlayerState soldier = TakeSoldier();
            EnemyState[] zombies = Zombies(2);

            // aim, and look down a little so that the crosshair reaches a zombie's body and, nearer, a head
            Do("axis Aim 1", "axis Aim 0", "axis Mouse Y -1", "axis Mouse Y 0");
            DataTemp.PlayerStats stats = MyStats();

            // the trigger pulled, the zombie stood in the sight, the shot on the next frame
            float hp = zombies[0].hp;
            Do("axis Fire1 1");
            // 0.8 m up hits the body.
            OnCrosshair(zombies[0], 0.8f);
            Do("wait 0.03", "axis Fire1 0");
            // A body shot costs 110 hp, counted in the player's damage.
            Assert.Equal(hp - 110f, zombies[0].hp);
            Assert.Equal(110f, stats.damage);
            Assert.Equal(0, stats.headShot);

            Do("wait 0.5");
            hp = zombies[1].hp;
            Do("axis Fire1 1");
            // 1.65 m up hits the head.
            OnCrosshair(zombies[1], 1.65f);
            Do("wait 0.03", "axis Fire1 0");
            // 330 = 3 x 110.
            Assert.Equal(hp - 330f, zombies[1].hp);
            Assert.Equal(110f + 330f, stats.damage);
            Assert.Equal(1, stats.headShot);
            // Two shots out of 30.
            Assert.Equal(28, soldier.gunScript.ammo);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void MeleeHurtsOnlyAZombieInFrontWithinReach()
        {
            Random.InitState(3);
            Match(0);
            PlayerState soldier = TakeSoldier();
            EnemyState[] zombies = Zombies(3);
            Transform self = soldier.transform;
            // One zombie 1.2 m in front, one 1.2 m behind, and one 3 m in front, beyond reach.
            zombies[0].transform.position = self.position + self.forward * 1.2f;
            zombies[1].transform.position = self.position - self.forward * 1.2f;
            zombies[2].transform.position = self.position + self.forward * 3f;
            float[] hp = zombies.Select(z => z.hp).ToArray();
            DataTemp.PlayerStats stats = MyStats();

            // Fire1 without aiming swings the rifle butt
            Do("axis Fire1 1", "axis Fire1 0");
            // Exactly 100 damage: only the zombie in front and within reach was hit.
            Assert.Equal(100f, stats.damage);
            Assert.True(zombies[0].hp <= hp[0] - 100f);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ASecondTakeoverIsRefusedWhileOneIsPendingOrDrivenAndUntilTheCooldownEnds()
        {
            Match(1);
            // The weapon menu is applied once it shows, at 5 s.
            Do("wait 5", "WeaponAllocateMenu.Apply");
            NetworkPlayerCtrl net = NetworkPlayerCtrl.networkCtrl;

            // two requests before the callback arrives: the first takes an AI soldier, the second is refused
            net.CallCmdPlayerReplaceAIRequest(net.netId);
            // The first request picks the AI soldier to take.
            PlayerState taken = DataTemp.dataTemp.replacingController;
            Assert.NotNull(taken);
            // Sent while the first request is still pending.
            net.CallCmdPlayerReplaceAIRequest(net.netId);
            Assert.Same(taken, DataTemp.dataTemp.replacingController);
            // 3 s for the callback; the AI soldier taken is dead by then.
            Do("wait 3");
            Assert.Equal(1, PlayerSoldiers());
            Assert.True(taken.hp <= 0);
            Assert.Null(DataTemp.dataTemp.replacingController);

            // dead within the 10 s cooldown: no other soldier until it ends, then the repeating request takes one
            Do("key Z", "wait 4");
            // 4 s after the death, no soldier has been given.
            Assert.Equal(0, PlayerSoldiers());
            Assert.Null(PlayerControl.player);
            // 5 s more, and the request, which repeats, has taken one.
            Do("wait 5");
            Assert.Equal(1, PlayerSoldiers());
            Assert.NotNull(PlayerControl.player);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void InHuntModeAKilledSoldierRisesAsAZombieThePlayerDrivesAndAttacksWith()
        {
            // the match's random rolls fixed: the AI soldiers' snipers can otherwise kill the risen zombie at once
            Random.InitState(3);
            Match(3);
            // Mode 3 has infection on.
            Assert.True(RulesMenu.singleton.infection);

            // the Reaper costs its holder 10 HP a shot: its 8 rounds, a reload and two more kill the soldier
            // (a suicide would not infect)
            PlayerState soldier = TakeSoldier("WeaponAllocateMenu.ChangeWeapon 29");
            Do("axis Aim 1", "axis Aim 0", "axis Fire1 1");
            // Up to 10 s of fire for the Reaper's cost to kill the soldier.
            for (int i = 0; i < 20 && soldier.hp > 0; i++)
            {
                Do("wait 0.5");
            }
            // 0.6 s for the soldier to rise as a zombie.
            Do("axis Fire1 0", "wait 0.6");
            Assert.True(soldier.hp <= 0);
            Assert.False(PlayerControl.soldierControlled);
            Assert.True(PlayerControl.zombieControlled);
            // Exactly one zombie is driven by the player.
            EnemyState zombie = DataTemp.dataTemp.zombiePool.Single(z => z.IsPlayerControlled && z.GetControllerId == NetworkPlayerCtrl.networkCtrl.netId);
            Assert.True(PlayerControl.singleton.zombieAtkUI.activeSelf);
            // The spit button shows only for a Mucus zombie.
            Assert.Equal(zombie.enemyType == EnemyState.EnemyType.Mucus, PlayerControl.singleton.zombieSpitUI.activeSelf);

            // forward: the zombie walks where the camera looks
            Vector3 start = zombie.transform.position;
            Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
            Assert.True(Vector3.Distance(start, zombie.transform.position) > 0.5f);

            // an AI soldier in front of it: Fire1 attacks the nearest soldier
            PlayerState victim = DataTemp.dataTemp.soldierPool.First(s => s.GetAIControlled && s.hp > 0);
            // 1 m in front, within the zombie's attack.
            victim.transform.position = zombie.transform.position + zombie.transform.forward * 1f;
            float hp = victim.hp;
            Do("axis Fire1 1", "wait 1", "axis Fire1 0");
            Assert.True(victim.hp < hp);

            // Z: the zombie dies and the camera turns observer
            Do("key Z", "wait 1");
            Assert.False(PlayerControl.zombieControlled);
            Assert.True(zombie.hp <= 0);
            Assert.Empty(exceptions);
        }
    }
}
