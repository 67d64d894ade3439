/*
 * Plays Sandbox matches as host and checks what the observer's actions do to the game state. Units
 * are placed by Spawn, which sets choices in the spawn menu, turns the view with Aim, and presses
 * C. On gives the ground point under a chosen x and z. ZombieNear, UserSpawners and Obstacle look
 * the results up again by position and name. The spawn menu keeps its last choices between calls,
 * so a Spawn with no choices repeats the previous unit kind. Several tests press the freeze button
 * first so that spawned units keep their place and hp while the test sets them up.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // A Sandbox match (mode 4) as host: the observer's spawn menu and C/X keys, the freeze button, weapon
    // pickups, the frag grenade and the sentry gun, all placed where the player's crosshair (the screen centre) points.
    public class SandboxTests : Play
    {
        /// <summary>
        /// The observer camera's transform; Aim turns it, and its forward line is the crosshair's
        /// line.
        /// </summary>
        static Transform View => PlayerControl.singleton.cameraObj.transform;

        static DataTemp Temp => DataTemp.dataTemp;

        // A point on the top of the map's flat ground, where a spawn under the crosshair lands.
        static Vector3 On(float x, float z)
        {
            // Casts down from 50 m over the origin against layer 11 only (mask 1 << 11) and uses
            // the hit's height for every x and z, so it relies on the ground being level; On(45,
            // 80) gives (45, groundY, 80).
            Assert.True(Physics.Raycast(new Vector3(0f, 50f, 0f), Vector3.down, out RaycastHit hit, 100f, 1 << 11));
            return new Vector3(x, hit.point.y, z);
        }

        // Turns the view with the mouse (one frame of "Mouse X", one of "Mouse Y") until the crosshair is on the target.
        static void Aim(Vector3 target)
        {
            Vector3 d = target - View.position;
            // Yaw 0 faces +z, hence Atan2(x, z). Pitch is positive when looking down, hence -d.y.
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = Mathf.Atan2(-d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
            // Unity gives euler x in [0, 360), so 350 becomes -10 to compare with pitch.
            float nowPitch = View.eulerAngles.x > 180f ? View.eulerAngles.x - 360f : View.eulerAngles.x;
            // Degrees turned per unit of axis input in one default frame.
            float step = StandIn.DefaultDeltaTime * PlayerControl.sightSpeed;
            // Each turn is the needed angle divided by the per-frame step, with the yaw step taken
            // as 1.5 times the pitch step. DeltaAngle takes the short way round, so a turn from
            // 350 to 10 is +20. Invariant formatting keeps the '.' decimal separator whatever the
            // culture, so the line parses.
            Do(FormattableString.Invariant($"axis Mouse X {Mathf.DeltaAngle(View.eulerAngles.y, yaw) / (1.5f * step)}"), "axis Mouse X 0",
               FormattableString.Invariant($"axis Mouse Y {(nowPitch - pitch) / step}"), "axis Mouse Y 0");
        }

        // The spawn menu opened, the choices picked, closed again, the crosshair on the spot and C pressed.
        static void Spawn(Vector3 at, params string[] choices)
        {
            // The menu is toggled open, set, and toggled closed again so that the C key acts in
            // the view and not in the menu.
            Do("PlayerControl.UnitSpawnMenuOnClick");
            Do(choices);
            Do("PlayerControl.UnitSpawnMenuOnClick");
            Aim(at);
            // The 0.2 s wait gives the spawn time to appear before the caller looks for it.
            Do("key C", "wait 0.2");
        }

        static EnemyState ZombieNear(Vector3 at)
        {
            // Single throws on none or on two, so the zombies in one test are placed more than 1.5
            // m from each other's lookup points.
            return Temp.zombiePool.Single(z => Vector3.Distance(z.transform.position, at) < 1.5f);
        }

        /// <summary>
        /// Leaves out the map's own system spawners. The list is re-queried on each access, so
        /// after a delete it is empty.
        /// </summary>
        static Spawner[] UserSpawners => UnityEngine.Object.FindObjectsOfType<Spawner>().Where(s => !s.systemSpawner).ToArray();

        static GameObject Obstacle(string name, Vector3 at)
        {
            // Clones of the named obstacle within 0.5 m of the point; null when there is none, and
            // an exception when there are two.
            return UnityEngine.Object.FindObjectsOfType<BoxCollider>().Select(b => b.gameObject)
                .SingleOrDefault(g => g.name.StartsWith(name + "(Clone)") && Vector3.Distance(g.transform.position, at) < 0.5f);
        }

        static string Attention => PlayerControl.singleton.attention.GetComponent<Text>().text;

        [Fact]
        public void ObserverSpawnsASquadAZombieASpawnerAndAnObstacleOnTheGroundUnderTheCrosshair()
        {
            Match(4);
            // Unit type 2 with spawn type 1 places a spawner.
            Spawn(On(45f, 80f), "UnitSpawnMenu.ChangeUnitType 2", "UnitSpawnMenu.ChangeSpawnType 1");
            Assert.Single(UserSpawners);
            Assert.True(Vector3.Distance(UserSpawners[0].transform.position, On(45f, 80f)) < 0.5f);

            // Unit type 3 places an obstacle, and obstacle type 0 is found here as a Barrier
            // clone.
            Spawn(On(70f, 70f), "UnitSpawnMenu.ChangeUnitType 3", "UnitSpawnMenu.ChangeObstacleType 0");
            GameObject barrier = Obstacle("Barrier", On(70f, 70f));
            Assert.True(barrier.activeInHierarchy);

            Spawn(On(60f, 85f), "UnitSpawnMenu.ChangeUnitType 1", "UnitSpawnMenu.ChangeZombieHp 3");
            Assert.Equal(200f, ZombieNear(On(60f, 85f)).hp);

            // soldiers only on the ground: the crosshair on the barrier spawns nothing and says so
            Spawn(barrier.transform.position + Vector3.up, "UnitSpawnMenu.ChangeUnitType 0");
            Assert.Equal("You can only spawn on the ground!", Attention);
            Assert.Empty(Temp.soldierPool);

            Spawn(On(55f, 68f));
            PlayerState soldier = Assert.Single(Temp.soldierPool);
            Assert.True(Vector3.Distance(soldier.transform.position, On(55f, 68f)) < 1.5f);
            // A soldier spawned with the default choices carries a UMP45.
            Assert.Equal("UMP45", soldier.selectGunTemp);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DeletingRemovesExactlyTheUnitSpawnerOrObstacleUnderTheCrosshair()
        {
            Match(4);
            Spawn(On(60f, 75f), "UnitSpawnMenu.ChangeUnitType 1");
            Spawn(On(63f, 75f));
            EnemyState aimed = ZombieNear(On(60f, 75f));
            EnemyState beside = ZombieNear(On(63f, 75f));
            Spawn(On(50f, 70f), "UnitSpawnMenu.ChangeUnitType 2");
            Spawn(On(72f, 66f), "UnitSpawnMenu.ChangeUnitType 3");
            GameObject barrier = Obstacle("Barrier", On(72f, 66f));

            // Aiming a metre above the zombie's feet keeps the ray on its body rather than on the
            // ground.
            Aim(aimed.transform.position + Vector3.up);
            Do("key X", "wait 0.5");
            Assert.True(aimed.hp <= 0f);
            // The killed zombie leaves the pool and the neighbour 3 m away keeps its full 100 hp.
            Assert.Equal(new[] { beside }, Temp.zombiePool);
            Assert.Equal(100f, beside.hp);

            Aim(UserSpawners[0].transform.position + Vector3.up);
            Do("key X", "wait 0.2");
            Assert.Empty(UserSpawners);

            Aim(barrier.transform.position + Vector3.up * 0.5f);
            Do("key X", "wait 0.2");
            Assert.False(barrier.activeInHierarchy);

            // nothing under the crosshair but the ground: nothing is deleted, the player is told
            Aim(On(55f, 80f));
            Do("key X", "wait 0.2");
            // The expected message is read from the current language's text table rather than
            // written out, so the check holds in any language.
            Assert.Equal(Languages.singleton.currentText[128], Attention);
            Assert.Equal(new[] { beside }, Temp.zombiePool);
            Assert.Equal(100f, beside.hp);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void FreezeStopsSpawningAndTheAIUntilUnfrozen()
        {
            Match(4);
            Do("PlayerControl.FreezeButtonOnClick");
            Assert.True(Temp.freezing);
            Spawn(On(60f, 70f), "UnitSpawnMenu.ChangeUnitType 0");
            Spawn(On(72f, 80f), "UnitSpawnMenu.ChangeUnitType 1");
            Spawn(On(40f, 90f), "UnitSpawnMenu.ChangeUnitType 2", "UnitSpawnMenu.ChangeSpawnType 1");
            EnemyState zombie = Assert.Single(Temp.zombiePool);
            PlayerState soldier = Assert.Single(Temp.soldierPool);
            Vector3 zombieAt = zombie.transform.position;

            // After 6 s the zombie has not moved or lost hp even though a soldier is nearby, and
            // the spawner has added no zombie.
            Do("wait 6");
            Assert.Equal(new[] { zombie }, Temp.zombiePool);
            Assert.Equal(zombieAt, zombie.transform.position);
            Assert.Equal(100f, zombie.hp);

            Do("PlayerControl.FreezeButtonOnClick", "wait 6");
            Assert.False(Temp.freezing);
            // Once unfrozen, either the soldier has hurt the zombie or the zombie has moved;
            // either one shows the AI is running.
            Assert.True(zombie.hp < 100f || zombie.transform.position != zombieAt);
            Assert.True(Temp.zombiePool.Count > 1);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ASoldierAtADroppedGunSwapsItForHisAndLeavesHisOwnThere()
        {
            Match(4);
            // five guns on the six way points: applied again until way point 0, next to the start, has one to swap
            Vector3 wayPoint0 = AISystem.aiSystemSript.aiWayPoint.wayPointTrans[0].position;
            Do("PlayerControl.RulesMenuOnClick", "RulesMenu.ChangeWeaponSpawn 5");
            GunStandard Pickup() => Temp.gunStandard.SingleOrDefault(g => Vector3.Distance(g.transform.position, wayPoint0) < 2.5f);
            // A gun's name comes from the Guns model under PlayerControl.singleton placed within
            // 0.1 m of the pickup, with "(Clone)" removed.
            string Name(GunStandard g) => UnityEngine.Object.FindObjectsOfType<Guns>()
                .Single(gun => gun.transform.parent == PlayerControl.singleton.transform && Vector3.Distance(gun.transform.position, g.transform.position) < 0.1f).name.Replace("(Clone)", "");
            // Applies the rules up to 20 times until a gun lies within 2.5 m of way point 0 and is
            // neither the UMP45 nor the M870 the soldier starts with, so the swap can be told
            // apart from the start.
            for (int i = 0; i < 20 && (Pickup() == null || Name(Pickup()) == "UMP45" || Name(Pickup()) == "M870"); i++)
            {
                Do("RulesMenu.ApplyRulesData", "wait 0.5");
            }
            Do("PlayerControl.RulesMenuOnClick");
            GunStandard pickup = Pickup();
            string picked = Name(pickup);

            // Controller 3 makes the spawned soldier the one PlayerControl.player drives, placed
            // at the pickup so the replace prompt shows.
            Spawn(wayPoint0, "UnitSpawnMenu.ChangeUnitType 0", "UnitSpawnMenu.ChangeController 3");
            Do("wait 1");
            PlayerState me = PlayerControl.player.GetComponent<PlayerState>();
            Assert.Equal("UMP45", me.selectGunTemp);
            Assert.True(PlayerControl.singleton.replaceWeaponUI.activeSelf);

            Do("axis Replace 1", "axis Replace 0", "wait 1.5");
            Assert.Equal(picked, me.selectGunTemp);
            Assert.Equal("M870", me.secondaryTemp);
            // The picked-up object is gone, and the only gun left there is the UMP45 the soldier
            // dropped.
            Assert.False(pickup);
            GunStandard dropped = Assert.Single(Temp.gunStandard, g => Vector3.Distance(g.transform.position, wayPoint0) < 2.5f);
            Assert.Equal("UMP45", Name(dropped));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AFragGrenadeHurtsTheZombiesWithinItsRadiusOnlyAndCreditsItsThrower()
        {
            Menu();
            Store.AnswerPaidForTest(true);
            // AnswerPaidForTest(true) answers the store's purchase checks as paid, so the grenade
            // can be equipped.
            Do("StartMenu.InventoryMenu 1", "InventoryMenu.ShowEquipmentPanel", "InventoryItem.EquipItem FragGrenade", "InventoryItem.EquipItem FragGrenade", "StartMenu.InventoryMenu 0");
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.ChangeMode 4", "StartMenu.StartGame", "wait 2");
            // Frozen, so the zombies stay where they are and only the grenade changes their hp.
            Do("PlayerControl.FreezeButtonOnClick");
            Spawn(On(66f, 67f), "UnitSpawnMenu.ChangeUnitType 1", "UnitSpawnMenu.ChangeZombieHp 13");
            Spawn(On(80f, 72f));
            Spawn(On(64f, 68f), "UnitSpawnMenu.ChangeUnitType 1", "UnitSpawnMenu.ChangeZombieHp 0");
            EnemyState near = ZombieNear(On(66f, 67f));
            EnemyState far = ZombieNear(On(80f, 72f));
            EnemyState weak = ZombieNear(On(64f, 68f));
            Spawn(On(62f, 62f), "UnitSpawnMenu.ChangeUnitType 0", "UnitSpawnMenu.ChangeController 3");
            Do("wait 0.5");

            // From the aim point (68, 68), near is about 2.2 m away, weak about 4 m, and far about
            // 12.6 m.
            Aim(On(68f, 68f));
            Do("axis Item01 1", "axis Item01 0", "wait 3.5");
            Assert.Equal(2000f, near.hp);
            Assert.Equal(5000f, far.hp);
            Assert.True(weak.hp <= 0f);
            DataTemp.PlayerStats stats = Temp.playerStats.Single(s => s.networkID == NetworkPlayerCtrl.networkCtrl.netId);
            // near lost 5000 − 2000 = 3000, so the other 3000 of the 6000 is credited for weak,
            // which is also the single kill.
            Assert.Equal(6000f, stats.damage);
            Assert.Equal(1, stats.kill);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ASentryGunFiresOnlyAtAVisibleZombieWithinRange()
        {
            Match(4);
            Spawn(On(60f, 82f), "UnitSpawnMenu.ChangeUnitType 3", "UnitSpawnMenu.ChangeObstacleType 3");
            // The wall at (60, 75) lies on the straight line from the sentry at (60, 82) to the
            // zombie at (60, 70).
            Spawn(On(60f, 75f), "UnitSpawnMenu.ChangeObstacleType 1");
            Spawn(On(50f, 90f), "UnitSpawnMenu.ChangeUnitType 1", "UnitSpawnMenu.ChangeZombieHp 13");
            Spawn(On(60f, 70f));
            Spawn(On(75f, 128f));
            EnemyState visible = ZombieNear(On(50f, 90f));
            EnemyState behindWall = ZombieNear(On(60f, 70f));
            EnemyState outOfRange = ZombieNear(On(75f, 128f));
            // Exactly one active sentry gun must exist.
            Assert.NotNull(UnityEngine.Object.FindObjectsOfType<SentryGun>().SingleOrDefault(s => s.gameObject.activeInHierarchy));

            Do("wait 3");
            // From the sentry, visible is about 12.8 m away and outOfRange about 48.4 m, so the
            // sentry's range lies between those two distances.
            Assert.True(visible.hp < 5000f);
            Assert.Equal(5000f, behindWall.hp);
            Assert.Equal(5000f, outOfRange.hp);
            Assert.Empty(exceptions);
        }
    

        [Fact]
        public void TheRoundsBestScorerIsMvpAndPlacesAnObstacleOncePerCooldownPausingTheStuckCheck()
        {
            // a zombie (worth 50) killed with the rifle butt by the player's soldier
            Match(4);
            Do("PlayerControl.FreezeButtonOnClick");
            Spawn(On(64f, 70f), "UnitSpawnMenu.ChangeUnitType 1", "UnitSpawnMenu.ChangeZombieHp 0");
            EnemyState zombie = ZombieNear(On(64f, 70f));
            Spawn(On(60f, 70f), "UnitSpawnMenu.ChangeUnitType 0", "UnitSpawnMenu.ChangeController 3");
            Do("wait 1");
            Transform me = PlayerControl.player.transform;
            // The zombie is placed 1.2 m in front of the soldier so that a single Fire1 press hits
            // it at close range.
            zombie.transform.position = me.position + me.forward * 1.2f;
            Do("axis Fire1 1", "axis Fire1 0");
            Assert.True(zombie.hp <= 0f);
            // Ui.Run is called directly rather than through Do, because here the line is expected
            // not to be answered.
            Assert.False(Player.Ui.Run("PlayerControl.MvpPlaceObstacle"), "no MVP before the round's end");

            // the host resets the round: the best score makes the player the MVP
            Do("key Z", "PlayerControl.RulesMenuOnClick", "PlayerControl.RulesMenuReset", "wait 7");
            Assert.Equal(NetworkPlayerCtrl.networkCtrl.netId, Temp.mvpNetID);
            Assert.True(NetworkPlayerCtrl.networkCtrl.isMVP);
            // The spawn menu still holds the last soldier choices, so this spawns a soldier the
            // player drives again after the reset.
            Spawn(On(60f, 70f));
            int obstacles = UnityEngine.Object.FindObjectsOfType<ObstacleSync>().Length;
            Do("wait 1", "PlayerControl.MvpPlaceObstacle", "wait 0.5");
            Assert.Equal(obstacles + 1, UnityEngine.Object.FindObjectsOfType<ObstacleSync>().Length);
            Assert.True(Temp.mvpPlacedObstacle);
            Do("wait 10", "PlayerControl.MvpPlaceObstacle", "wait 0.5");
            // After 10 s the placed flag is cleared, and the second call in this window adds no
            // obstacle.
            Assert.False(Temp.mvpPlacedObstacle);
            Assert.Equal(obstacles + 1, UnityEngine.Object.FindObjectsOfType<ObstacleSync>().Length);
            Assert.Empty(exceptions);
        }
    }
}
