// The map scene's prefabs and object pools, as the project's prefab files and the scene's /ObjectPool would hold them:
// the networked prefabs the managers instantiate, the soldier and zombie bodies, one weapon per WeaponsManager slot, and
// the effects, projectiles, obstacles and UI pieces the scripts take from /ObjectPool/<name>. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Player
{
    public class MapPrefabs
    {
        public GameObject player;
        public GameObject unitSync;
        public GameObject zombieSync;
        public GameObject spawnAIGroup, spawnGroup, grenadeSync, obstacleSync, spawner, gunStandard, checkPoint, gate, observer, railGunLine;
        public GameObject[] weapons;

        // Layers and the soldier bodies' pools, in specificity order (UnitSync.Start, AIGroup.Start).
        internal const int SoldierLayer = 8, ZombieLayer = 9, HeadLayer = 10, WorldLayer = 11, BodyLayer = 15, ShieldLayer = 17, ObstacleLayer = 20, BoneLayer = 22;
        const int IgnoreRaycastLayer = 2;

        static readonly string[] SoldierPools = { "Soldiers", "Military", "SWAT", "Mercenary", "North", "DeltaForce", "Elite" };

        enum Special { None, Shield, Projectile, Rail, Chain, Gatling, Incendiary, LifeSteal, LifeLost }

        // One WeaponsManager slot. The indices the code assumes: 0 = UnitSpawnMenu/RulesMenu default primary (UMP45, also
        // PlayerState's default), 1 = default secondary (M870), 14 = WeaponAllocateMenu's default primary (weight 4),
        // 3/6/9/22 = the snipers of PlayerControl.SpawnPlayerCtlUnit (L115A3, M107, RailGun, M14EBR, as CheckReplaceSniper
        // names them); the presets use 2, 7, 10, 11, 19 as secondaries/primaries and index 33, so there are 34.
        sealed class Weapon
        {
            public string name;
            public float damage, fireRate, reloadTime, knockBack, lagTime;
            public int ammo, accuracy, recoil, knockBackProb, lagProb, weight, bullets;
            public Special special;
            public ObjectSync.ObjectType projectile;
            public string effect;   // the pool of its muzzle effect (Guns.specialEffect.name) for special guns

            public Weapon(string name, float damage, float fireRate, int ammo, float reloadTime, int accuracy, int recoil,
                float knockBack, int knockBackProb, float lagTime, int lagProb, int weight, int bullets = 1)
            {
                this.name = name;
                this.damage = damage;
                this.fireRate = fireRate;
                this.ammo = ammo;
                this.reloadTime = reloadTime;
                this.accuracy = accuracy;
                this.recoil = recoil;
                this.knockBack = knockBack;
                this.knockBackProb = knockBackProb;
                this.lagTime = lagTime;
                this.lagProb = lagProb;
                this.weight = weight;
                this.bullets = bullets;
            }

            public Weapon With(Special kind, string effectPool = null, ObjectSync.ObjectType type = ObjectSync.ObjectType.Plasma)
            {
                special = kind;
                effect = effectPool;
                projectile = type;
                return this;
            }
        }

        //                                   name            damage rate  ammo reload acc rec  kb   kb% stun  st% wt bullets
        static readonly Weapon[] Weapons =
        {
            new Weapon("UMP45",           80f, 0.09f,  30, 2.2f,  80, 1, 1f,    5, 0.2f,  10, 2),
            new Weapon("M870",            90f, 0.9f,    7, 3.5f,  60, 6, 2f,   30, 0.3f,  40, 2, 8),
            new Weapon("G18",             60f, 0.06f,  20, 1.8f,  70, 1, 0f,    0, 0.15f,  5, 1),
            new Weapon("L115A3",        1500f, 1.3f,    5, 3.5f, 100, 8, 6f,   60, 1.5f,  80, 5),
            new Weapon("Scar",           150f, 0.12f,  20, 2.8f,  88, 3, 2f,   10, 0.3f,  15, 4),
            new Weapon("AK12",           130f, 0.1f,   30, 2.6f,  82, 3, 1.5f,  8, 0.25f, 12, 4),
            new Weapon("M107",          2500f, 1f,     10, 4f,    98, 10, 8f,  80, 2f,    90, 6),
            new Weapon("M249",           110f, 0.08f, 100, 5.5f,  70, 2, 1f,    6, 0.2f,  10, 5),
            new Weapon("SPAS12",         100f, 0.6f,    8, 3.5f,  60, 6, 2.5f, 35, 0.35f, 45, 3, 8),
            new Weapon("RailGun",       3000f, 1.8f,    4, 4f,   100, 6, 10f, 100, 2.5f, 100, 6).With(Special.Rail, "RailGunFire"),
            new Weapon("DesertEagle",    250f, 0.35f,   7, 2f,    85, 5, 2f,   20, 0.4f,  25, 1),
            new Weapon("MP5",             75f, 0.08f,  30, 2f,    85, 1, 0.5f,  4, 0.15f,  8, 2),
            new Weapon("Plasma Rifle",   400f, 0.4f,   12, 3f,    95, 2, 4f,   50, 1f,    60, 5).With(Special.Projectile, "PlasmaFire", ObjectSync.ObjectType.Plasma),
            new Weapon("Vector",          70f, 0.05f,  25, 2f,    78, 1, 0.5f,  3, 0.1f,   6, 2),
            new Weapon("M4A1",           110f, 0.1f,   30, 2.5f,  88, 2, 1f,    8, 0.25f, 12, 4),
            new Weapon("Flamethrower",    60f, 0.1f,  100, 4f,    70, 0, 0f,    0, 0.5f,  30, 5).With(Special.Projectile, "FlameFire", ObjectSync.ObjectType.Flame),
            new Weapon("M79",           1500f, 1.2f,    1, 2.5f,  90, 6, 6f,  100, 2f,   100, 4).With(Special.Projectile, "LauncherFire", ObjectSync.ObjectType.M79Grenade),
            new Weapon("RPG7",          3000f, 2f,      1, 4f,    95, 8, 8f,  100, 3f,   100, 6).With(Special.Projectile, "LauncherFire", ObjectSync.ObjectType.Rocket),
            new Weapon("Minigun",        100f, 0.05f, 200, 7f,    60, 2, 1f,    5, 0.2f,   8, 7).With(Special.Gatling),
            new Weapon("P90",             70f, 0.06f,  50, 2.5f,  80, 1, 0.5f,  3, 0.15f,  6, 2),
            new Weapon("MineLauncher",  2000f, 1.5f,    3, 4f,    90, 4, 6f,  100, 2f,   100, 4).With(Special.Projectile, "LauncherFire", ObjectSync.ObjectType.Mine),
            new Weapon("MedicLauncher",  300f, 1.5f,    3, 3.5f,  90, 4, 2f,  100, 1f,   100, 3).With(Special.Projectile, "LauncherFire", ObjectSync.ObjectType.MedicGrenade),
            new Weapon("M14EBR",         500f, 0.3f,   20, 3f,    95, 5, 3f,   30, 0.8f,  40, 4),
            new Weapon("Shield",           0f, 1f,      1, 1f,   100, 0, 0f,    0, 0f,     0, 3).With(Special.Shield),
            new Weapon("BlackHole",       50f, 2f,      2, 5f,    90, 4, 2f,  100, 0.5f, 100, 6).With(Special.Projectile, "PlasmaFire", ObjectSync.ObjectType.BlackHole),
            new Weapon("Inferno",        800f, 1.5f,    3, 4f,    90, 5, 4f,  100, 1.5f, 100, 5).With(Special.Projectile, "LauncherFire", ObjectSync.ObjectType.FireBall),
            new Weapon("Tesla",          150f, 0.2f,   30, 3f,    90, 2, 0f,    0, 0.5f,  50, 5).With(Special.Chain),
            new Weapon("AA12",            70f, 0.25f,  20, 4f,    60, 4, 1.5f, 20, 0.3f,  25, 4, 6).With(Special.Incendiary),
            new Weapon("Vampire",        120f, 0.12f,  30, 3f,    85, 2, 1f,    8, 0.25f, 12, 4).With(Special.LifeSteal),
            new Weapon("Reaper",         900f, 0.5f,    8, 3f,    90, 4, 4f,   40, 0.8f,  50, 3).With(Special.LifeLost),
            new Weapon("Saiga12",         85f, 0.3f,   10, 3.5f,  60, 5, 2f,   25, 0.3f,  35, 3, 8),
            new Weapon("HK416",          120f, 0.09f,  30, 2.5f,  90, 2, 1f,    8, 0.25f, 12, 4),
            new Weapon("UZI",             55f, 0.05f,  32, 1.8f,  70, 1, 0f,    0, 0.1f,   5, 1),
            new Weapon("AUG",            140f, 0.11f,  30, 2.7f,  92, 2, 1.5f, 10, 0.3f,  15, 4),
        };

        // The prefabs are assets: they outlive a scene load, so a map loaded again reuses them (new ones after StandIn.Reset).
        static MapPrefabs cached;

        Material blank;
        GameObject chainwave;
        readonly List<KeyValuePair<GameObject, int>> pools = new List<KeyValuePair<GameObject, int>>();

        public static MapPrefabs Build(Transform objectPool)
        {
            if (cached == null || !cached.player)
            {
                cached = new MapPrefabs();
                cached.Make();
            }
            foreach (KeyValuePair<GameObject, int> pool in cached.pools)
            {
                Kit.Pool(objectPool, pool.Key, pool.Value);
            }
            return cached;
        }

        void Make()
        {
            blank = Blank("Standard");

            // Networked prefabs.
            grenadeSync = ObjectSyncPrefab();
            railGunLine = RailGunLinePrefab();
            unitSync = UnitSyncPrefab("UnitSync", UnitSync.UnitTypy.Soldier);
            zombieSync = UnitSyncPrefab("ZombieSync", UnitSync.UnitTypy.Zombie);
            spawnAIGroup = AIGroupPrefab();
            spawnGroup = GroupDataPrefab();
            obstacleSync = Net("ObstacleSync");
            obstacleSync.AddComponent<ObstacleSync>();
            spawner = SpawnerPrefab();
            gunStandard = Net("GunStandard");
            gunStandard.AddComponent<GunStandard>();
            checkPoint = Net("CheckPoint");
            checkPoint.AddComponent<CheckPoint>();
            gate = Net("Gate");
            gate.AddComponent<Gate>();
            player = PlayerPrefab();
            observer = ObserverPrefab();
            chainwave = Kit.Prefab("Chainwave");
            chainwave.AddComponent<Chainwave>().lightningEffect = railGunLine;

            // Bodies.
            for (int i = 0; i < SoldierPools.Length; i++)
            {
                Pool(SoldierBody(SoldierPools[i], (PlayerState.CharacterType)i), 2);
            }
            Pool(ZombieBody("ZombieAA_V1", EnemyState.EnemyType.Normal), 3);
            Pool(ZombieBody("ZombieAA_V2", EnemyState.EnemyType.Normal), 3);
            Pool(ZombieBody("ZombieAA_V3", EnemyState.EnemyType.Normal), 3);
            Pool(ZombieBody("Zombie_Stealth", EnemyState.EnemyType.Stealth), 2);
            Pool(ZombieBody("Mutant_Dark", EnemyState.EnemyType.Mucus), 2);
            Pool(ZombieBody("Mutant_Nightmare", EnemyState.EnemyType.Nightmare), 2);
            Pool(ZombieBody("Mutant_Corroded", EnemyState.EnemyType.Corroded), 2);
            Pool(ZombieBody("Mutant_Crawler", EnemyState.EnemyType.Crawler), 2);

            // Weapons: the WeaponsManager list and one pool each; the special guns' muzzle effects.
            weapons = new GameObject[Weapons.Length];
            for (int i = 0; i < Weapons.Length; i++)
            {
                weapons[i] = WeaponPrefab(Weapons[i]);
                Pool(weapons[i], 2);
            }
            foreach (string name in new[] { "RailGunFire", "PlasmaFire", "FlameFire", "LauncherFire" })
            {
                Pool(Effect(name, 0.1f), 3);
            }

            // Shots and hits (Guns.Start, SentryGun.Start).
            Pool(Effect("BulletHole", 5f), 5);
            Pool(Effect("BurstEffect", 0.5f), 5);
            Pool(Effect("BloodSplash", 1f), 5);
            Pool(Effect("BloodSplashHX", 1f), 5);
            Pool(BloodProjector("BloodProjector01"), 3);
            Pool(BloodProjector("BloodProjector02"), 3);
            Pool(Effect("GunFire", 0.1f), 5);
            Pool(Effect("GunFireLow", 0.1f), 5);
            foreach (string name in new[] { "BulletTrail", "TracerYellow", "TracerGreen", "TracerBlue", "TracerRed" })
            {
                Pool(Effect(name, 0.2f), 5);
            }
            Pool(Effect("BulletShell", 1f), 5);

            // Units (PlayerState.Start, EnemyState.Start, infection).
            GameObject deadSound = Effect("HuDeadSound", 2f);
            deadSound.AddComponent<AudioSource>().clip = Clip("HuDead");
            deadSound.GetComponent<ObjectDestory>().startSound = true;
            Pool(deadSound, 2);
            Pool(Effect("BloodSplashHuman", 1f), 3);
            Pool(Effect("MedicHealEffect", 1.5f), 3);
            Pool(Effect("BloodSpray", 2f), 3);
            Pool(Effect("TranslatingRed", 2f), 2);

            // Grenades and projectiles (ObjectSync.RecivedCheck) and what they leave (ObjectDestory).
            Pool(Projectile("Grenade", 3f, d => d.grenade = true), 3);
            Pool(Projectile("IncendiaryGrenade", 3f, d => d.incendiary = true), 3);
            Pool(Projectile("lnGrenade", 3f, d => d.inGrenade = true), 3);
            Pool(Projectile("Plasma", 3f, d => d.plasma = true), 5);
            Pool(Projectile("DarkSphere", 5f, d => d.darkSphere = true), 3);
            Pool(Projectile("Flame", 1f, d => d.flame = true, trigger: true), 10);
            Pool(Projectile("M79Grenade", 5f, d => d.m79Grenade = true), 3);
            Pool(Projectile("Rocket", 5f, d => d.m79Grenade = true), 3);
            Pool(Projectile("ProximityMine", 60f, d => d.mine = true), 3);
            Pool(Projectile("MedicGrenade", 5f, d => d.medicGrenade = true), 3);
            Pool(Projectile("BlackHoleBall", 5f, d => d.blackHole = true), 2);
            Pool(Projectile("FireBall", 5f, d => d.fireBall = true), 3);
            foreach (string name in new[] { "GrenadeBurst", "DudSmoke", "InBurst", "PlasmaSmokeBurst", "PlasmaWallBurst", "DarkSphereWallBurst", "MedicBurst" })
            {
                Pool(Effect(name, 2f), 3);
            }
            Pool(Effect("IncendiaryEffect", 20f), 2);
            Pool(FireBallBurst(), 2);

            // Modes and obstacles (CheckPoint, Gate, ObstacleSync).
            Pool(UiTimer("CheckPointUI", "CapturingUI"), 3);
            Pool(UiTimer("GateUI", "Text"), 3);
            GameObject gateObj = Kit.Prefab("GateOBJ");
            Box(gateObj, ObstacleLayer, new Vector3(6f, 3f, 0.5f), false);
            Pool(gateObj, 2);
            Pool(Kit.Prefab("EvacuationPoint"), 1);
            Pool(Obstacle("Barrier", new Vector3(2f, 1f, 0.5f)), 2);
            Pool(Obstacle("Wall", new Vector3(4f, 3f, 0.5f)), 2);
            GameObject spikeweed = Obstacle("Spikeweed", new Vector3(2f, 0.3f, 2f), trigger: true);
            spikeweed.AddComponent<Spikeweed>();
            Pool(spikeweed, 2);
            Pool(Sentry("SentryGun", null), 2);
            Pool(Sentry("ObstacleMVP", "LauncherFire"), 2);

            // HUD pieces.
            Pool(PlayerNameUI(), 4);
            Pool(PlayerElementUI(), 4);
            GameObject radarUnit = Kit.Prefab("RadarUnit");
            radarUnit.AddComponent<Image>();
            radarUnit.AddComponent<RadarUnit>();
            Pool(radarUnit, 4);
            Pool(GroupIcon("GroupHu"), 3);
            Pool(GroupIcon("ZbGroup"), 3);
            GameObject cmdFx = Kit.Prefab("CmdFxUI");
            cmdFx.AddComponent<Image>();
            cmdFx.AddComponent<CanvasGroup>();
            cmdFx.AddComponent<UIFade>();
            Pool(cmdFx, 3);
            GameObject groupTarget = Kit.Prefab("GroupTargetUI");
            groupTarget.AddComponent<Image>();
            Pool(groupTarget, 3);
            GameObject captain = Kit.Prefab("CaptainUI");
            captain.AddComponent<Image>();
            Kit.Image("HP", captain.transform);
            Pool(captain, 3);
            Pool(ZombieNorHP(), 3);
        }

        void Pool(GameObject prefab, int amount)
        {
            pools.Add(new KeyValuePair<GameObject, int>(prefab, amount));
        }

        // ---------------------------------------------------------------- networked prefabs

        static GameObject Net(string name)
        {
            GameObject go = Kit.Prefab(name);
            go.AddComponent<NetworkIdentity>();
            return go;
        }

        GameObject PlayerPrefab()
        {
            GameObject go = Kit.Prefab("NetworkPlayer");
            go.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            NetworkPlayerCtrl ctrl = go.AddComponent<NetworkPlayerCtrl>();
            ctrl.unitSync = unitSync;
            ctrl.spawnGroup = spawnGroup;
            ctrl.spawnAIGroup = spawnAIGroup;
            ctrl.grenadeSync = grenadeSync;
            ctrl.obstacleSync = obstacleSync;
            return go;
        }

        static GameObject UnitSyncPrefab(string name, UnitSync.UnitTypy type)
        {
            GameObject go = Net(name);
            go.AddComponent<UnitSync>().unitTypy = type;
            go.AddComponent<UnitSyncAdd>().unitTypy = type == UnitSync.UnitTypy.Soldier ? UnitSyncAdd.UnitTypy.Soldier : UnitSyncAdd.UnitTypy.Zombie;
            return go;
        }

        GameObject AIGroupPrefab()
        {
            GameObject go = Net("SpawnAIGroup");
            AIGroup group = go.AddComponent<AIGroup>();
            group.unitSync = unitSync;
            group.zombieSync = zombieSync;
            return go;
        }

        GameObject GroupDataPrefab()
        {
            GameObject go = Net("SpawnGroup");
            GroupData group = go.AddComponent<GroupData>();
            group.unitSync = unitSync;
            group.unitSimTrans = Kit.Go("UnitSim", go.transform).transform;
            return go;
        }

        static GameObject ObjectSyncPrefab()
        {
            GameObject go = Net("ObjectSync");
            go.AddComponent<ObjectSync>().cameraSim = Kit.Go("CameraSim", go.transform).transform;
            return go;
        }

        static GameObject RailGunLinePrefab()
        {
            GameObject go = Net("RailGunLine");
            go.AddComponent<LineRenderer>();
            go.AddComponent<RailGunLine>();
            return go;
        }

        // A spawner: its marker (hidden for the system's spawners) and a layer-19 trigger box that DeleteUnit's ray finds.
        static GameObject SpawnerPrefab()
        {
            GameObject go = Net("Spawner");
            go.layer = 19;
            Spawner spawnerScript = go.AddComponent<Spawner>();
            spawnerScript.obj = Kit.Go("Model", go.transform);
            Box(go, 19, new Vector3(1f, 2f, 1f), true);
            return go;
        }

        // The observer's fly-cam body: moved by velocity, no gravity, out of the way of raycasts.
        static GameObject ObserverPrefab()
        {
            GameObject go = Kit.Prefab("Observer");
            go.layer = IgnoreRaycastLayer;
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            go.AddComponent<SphereCollider>().radius = 0.3f;
            return go;
        }

        // ---------------------------------------------------------------- bodies

        GameObject SoldierBody(string name, PlayerState.CharacterType type)
        {
            GameObject go = Kit.Prefab(name);
            go.layer = SoldierLayer;
            go.tag = "AI";
            Transform t = go.transform;

            NavMeshAgent nav = go.AddComponent<NavMeshAgent>();
            nav.speed = 4.5f;
            nav.radius = 0.4f;
            nav.height = 1.8f;
            CharacterController controller = go.AddComponent<CharacterController>();
            controller.center = new Vector3(0f, 0.9f, 0f);
            controller.radius = 0.4f;
            controller.height = 1.8f;
            controller.enabled = false;
            Capsule(go, new Vector3(0f, 0.9f, 0f), 0.4f, 1.8f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<NavMeshObstacle>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            UnitVoice voice = go.AddComponent<UnitVoice>();
            voice.unitType = UnitVoice.UnitType.Soldier;
            voice.huTeleport = Clip("HuTeleport");
            voice.huDead = Clip("HuDead");
            voice.huReload = new[] { Clip("HuReload1"), Clip("HuReload2") };
            voice.muVoice = new AudioClip[0];
            go.AddComponent<RagdollController>().unitType = RagdollController.UnitType.Soldier;

            // A ragdoll bone (layer 22: RagdollController makes it a RagdollPart).
            GameObject hips = Child(t, "Hips", new Vector3(0f, 1f, 0f), BoneLayer);
            hips.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.3f);
            hips.AddComponent<Rigidbody>().isKinematic = true;

            PlayerState state = go.AddComponent<PlayerState>();
            state.characterType = type;
            state.meleeScript = go.AddComponent<Melee>();
            state.hand = Child(t, "Hand", new Vector3(0.25f, 1.3f, 0.6f)).transform;
            state.iK = Child(t, "IK", new Vector3(0.25f, 1.3f, 0.6f)).transform;
            state.shield = Child(t, "ShieldHand", new Vector3(0f, 1.1f, 0.5f)).transform;
            state.shootRayOrigin = Child(t, "ShootRayOrigin", new Vector3(0f, 1.6f, 0f)).transform;
            state.grenadePoint = Child(t, "GrenadePoint", new Vector3(0.3f, 1.5f, 0.7f)).transform;
            GameObject nameTag = Child(t, "PlayerName", new Vector3(0f, 2.3f, 0f));
            state.playerName = nameTag.transform;
            state.playerNameRender = nameTag.AddComponent<PlayerNameRender>();
            state.specificityObj = Marks(t, "Specificity", 6);
            return go;
        }

        // A zombie: root on layer 9 (found by the soldiers' overlap), a head (layer 10, "HeadCollider") and a body (layer 15,
        // "Enemy") hit collider, each with a kinematic Rigidbody so RagdollController makes them RagdollParts. Its raycast
        // point (where soldiers and sentries aim, with a spread of -0.9..+0.35) is at the chest; a Mucus spits its DarkSphere
        // from there, so its point is above its head instead, clear of its own colliders (the stand-in's physics has no
        // layer collision matrix to let the spit through its own body).
        GameObject ZombieBody(string name, EnemyState.EnemyType type)
        {
            bool crawler = type == EnemyState.EnemyType.Crawler;
            float height = crawler ? 0.8f : 1.8f;
            GameObject go = Kit.Prefab(name);
            go.layer = ZombieLayer;
            Transform t = go.transform;

            NavMeshAgent nav = go.AddComponent<NavMeshAgent>();
            nav.speed = 1f;
            nav.stoppingDistance = 1.5f;
            nav.radius = 0.35f;
            nav.height = height;
            go.AddComponent<Rigidbody>().isKinematic = true;
            Capsule(go, new Vector3(0f, height * 0.5f, 0f), 0.35f, height);
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            UnitVoice voice = go.AddComponent<UnitVoice>();
            voice.unitType = UnitVoice.UnitType.Mutant;
            voice.huReload = new AudioClip[0];
            voice.muVoice = new[] { Clip("MuVoice1"), Clip("MuVoice2") };
            go.AddComponent<RagdollController>().unitType = RagdollController.UnitType.Zombie;

            EnemyState state = go.AddComponent<EnemyState>();
            state.enemyType = type;
            float aim = type == EnemyState.EnemyType.Mucus ? height + 0.3f : height - 0.3f;
            state.raycast = Child(t, "Raycast", new Vector3(0f, aim, 0f)).transform;

            GameObject head = Child(t, "Head", new Vector3(0f, height - 0.15f, 0f), HeadLayer, "HeadCollider");
            head.AddComponent<SphereCollider>().radius = 0.15f;
            head.AddComponent<Rigidbody>().isKinematic = true;
            state.headCollider = head.AddComponent<HeadCollider>();
            state.headCollider.enemyState = state;

            GameObject body = Child(t, "Spine", new Vector3(0f, (height - 0.3f) * 0.5f + 0.05f, 0f), BodyLayer, "Enemy");
            Capsule(body, Vector3.zero, 0.3f, height - 0.4f);
            body.AddComponent<Rigidbody>().isKinematic = true;

            state.objectSync = grenadeSync;
            state.catchingEffect = Child(t, "CatchingEffect", Vector3.up, active: false);
            state.stunEffect = Child(t, "StunEffect", Vector3.up * height, active: false);
            state.specificityObj = Marks(t, "Specificity", 5);
            state.bodyPart = new[] { Child(t, "Body", Vector3.zero), Child(t, "BodyHeadless", Vector3.zero, active: false) };
            return go;
        }

        // Inactive marker children (the specificity looks a unit can wear).
        static GameObject[] Marks(Transform parent, string name, int count)
        {
            GameObject[] marks = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                marks[i] = Child(parent, name + (i + 1), Vector3.zero, active: false);
            }
            return marks;
        }

        // ---------------------------------------------------------------- weapons

        // A weapon as PlayerState and GunStandard hold it: a MeshRenderer, Guns and its fire sound, a child "IK" (hand grip),
        // the muzzle (gunsFire), and for special guns the launch point named after its effect pool. A shield is a layer-17
        // box that blocks zombie hits once held.
        GameObject WeaponPrefab(Weapon w)
        {
            GameObject go = Kit.Prefab(w.name);
            Transform t = go.transform;
            go.AddComponent<MeshRenderer>().sharedMaterial = blank;
            go.AddComponent<AudioSource>();
            GunsFireingSound sound = go.AddComponent<GunsFireingSound>();
            sound.fireClip = Clip(w.name + "Fire");

            Guns gun = go.AddComponent<Guns>();
            gun.gunsAudio = sound;
            gun.specialMaterial = Blank("Standard");
            gun.specialMaterial.name = "WeaponPickup";
            gun.damage = w.damage;
            gun.fireRate = w.fireRate;
            gun.ammo = w.ammo;
            gun.reloadTime = w.reloadTime;
            gun.accuracy = w.accuracy;
            gun.recoil = w.recoil;
            gun.knockBack = w.knockBack;
            gun.knockBackProb = w.knockBackProb;
            gun.lagTime = w.lagTime;
            gun.lagProb = w.lagProb;
            gun.weight = w.weight;
            gun.bullets = w.bullets;
            Child(t, "IK", Vector3.zero);
            gun.gunsFire = Child(t, "GunFire", new Vector3(0f, 0.05f, 0.6f));

            if (w.special == Special.Shield)
            {
                go.layer = ShieldLayer;
                gun.isShield = true;
                Box(go, ShieldLayer, new Vector3(0.6f, 1.2f, 0.1f), false).enabled = false;
                return go;
            }

            switch (w.special)
            {
                case Special.Projectile:
                    gun.specialEffect = Child(t, w.effect, new Vector3(0f, 0.05f, 0.7f)).transform;
                    gun.objectSync = grenadeSync;
                    gun.objectSyncType = w.projectile;
                    break;
                case Special.Rail:
                    gun.specialEffect = Child(t, w.effect, new Vector3(0f, 0.05f, 0.7f)).transform;
                    gun.railGunLine = railGunLine;
                    break;
                case Special.Chain:
                    gun.chainwave = chainwave;
                    break;
                case Special.Gatling:
                    gun.gatling = Child(t, "Gatling", new Vector3(0f, 0f, 0.4f)).transform;
                    break;
                case Special.Incendiary:
                    gun.incendiaryRounds = true;
                    break;
                case Special.LifeSteal:
                    gun.lifeSteal = true;
                    break;
                case Special.LifeLost:
                    gun.lifeLost = true;
                    break;
            }
            if (w.special != Special.Projectile && w.special != Special.Rail)
            {
                gun.bulletShellEffect = Child(t, "Shell", new Vector3(0.05f, 0.05f, 0.1f)).transform;
            }
            return go;
        }

        // ---------------------------------------------------------------- effects and projectiles

        // A pooled effect that switches itself off after lifeTime (ObjectDestory with no kind set).
        static GameObject Effect(string name, float lifeTime)
        {
            GameObject go = Kit.Prefab(name);
            go.AddComponent<ObjectDestory>().lifeTime = lifeTime;
            return go;
        }

        GameObject BloodProjector(string name)
        {
            GameObject go = Effect(name, 10f);
            go.AddComponent<Projector>().material = blank;
            go.AddComponent<DecalObject>();
            return go;
        }

        // A thrown or fired object: a small sphere with a Rigidbody (kinematic until ObjectSync throws it) and its kind.
        static GameObject Projectile(string name, float lifeTime, Action<ObjectDestory> kind, bool trigger = false)
        {
            GameObject go = Kit.Prefab(name);
            go.AddComponent<Rigidbody>().isKinematic = true;
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 0.1f;
            sphere.isTrigger = trigger;
            ObjectDestory destroy = go.AddComponent<ObjectDestory>();
            destroy.lifeTime = lifeTime;
            kind(destroy);
            return go;
        }

        // The fireball's burning ground: GroundFire burns around its fire point while it lasts.
        static GameObject FireBallBurst()
        {
            GameObject go = Effect("FireBallBurst", 8f);
            go.AddComponent<GroundFire>().fireObject = Kit.Go("Fire", go.transform).transform;
            return go;
        }

        static GameObject Obstacle(string name, Vector3 size, bool trigger = false)
        {
            GameObject go = Kit.Prefab(name);
            go.tag = "Obstacle";
            Box(go, WorldLayer, size, trigger);
            return go;
        }

        // A sentry: base box (a deletable obstacle), the turning bearings, the eye and muzzle above the box.
        GameObject Sentry(string name, string launcher)
        {
            GameObject go = Obstacle(name, new Vector3(1f, 1.2f, 1f));
            go.AddComponent<AudioSource>();
            GunsFireingSound sound = go.AddComponent<GunsFireingSound>();
            sound.fireClip = Clip("SentryFire");
            SentryGun sentry = go.AddComponent<SentryGun>();
            sentry.fireSound = sound;
            sentry.bearing1 = Child(go.transform, "Bearing1", new Vector3(0f, 1.2f, 0f)).transform;
            sentry.bearing2 = Child(sentry.bearing1, "Bearing2", Vector3.zero).transform;
            sentry.eye = Child(sentry.bearing2, "Eye", new Vector3(0f, 0.3f, 0f)).transform;
            sentry.fireEffect = Child(sentry.bearing2, "FireEffect", new Vector3(0f, 0.3f, 0.8f)).transform;
            sentry.objectSync = grenadeSync;
            if (launcher != null)
            {
                sentry.specialFireEffect = Child(sentry.bearing2, launcher, new Vector3(0f, 0.5f, 0.8f)).transform;
                sentry.objectSyncType = ObjectSync.ObjectType.Rocket;
            }
            return go;
        }

        // ---------------------------------------------------------------- UI pieces

        // A label over a world point: a CanvasGroup (alpha) and a child Text the script finds by name.
        static GameObject UiTimer(string name, string textName)
        {
            GameObject go = Kit.Prefab(name);
            go.AddComponent<RectTransform>();
            go.AddComponent<CanvasGroup>();
            Kit.Text(textName, go.transform);
            return go;
        }

        static GameObject PlayerNameUI()
        {
            GameObject go = Kit.Prefab("PlayerNameUI");
            Text text = go.AddComponent<Text>();
            go.AddComponent<PlayerNameUI>().playerName = text;
            return go;
        }

        static GameObject PlayerElementUI()
        {
            GameObject go = Kit.Prefab("PlayerElementUI");
            go.AddComponent<Image>();
            PlayerElementUI row = go.AddComponent<PlayerElementUI>();
            row.playerName = Kit.Text("Name", go.transform);
            row.playerScore = Kit.Text("Score", go.transform);
            row.playerKill = Kit.Text("Kill", go.transform);
            row.playerAssist = Kit.Text("Assist", go.transform);
            row.playerDamage = Kit.Text("Damage", go.transform);
            row.playerStun = Kit.Text("Stun", go.transform);
            row.playerHeadshot = Kit.Text("Headshot", go.transform);
            row.playerSpecialZ = Kit.Text("SpecialZ", go.transform);
            return go;
        }

        // A commander's group icon: a button with the member count in a child "Text".
        static GameObject GroupIcon(string name)
        {
            GameObject go = Kit.Prefab(name);
            go.tag = "GroupUI";
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            Kit.Text("Text", go.transform);
            return go;
        }

        // A zombie captain's HP bar: fill image "HP" and the controlling player's "Name".
        static GameObject ZombieNorHP()
        {
            GameObject go = Kit.Prefab("ZombieNorHP");
            go.AddComponent<RectTransform>();
            go.AddComponent<CanvasGroup>();
            Kit.Image("HP", go.transform);
            Kit.Text("Name", go.transform);
            go.AddComponent<ZbHpUIDisplay>();
            return go;
        }

        // ---------------------------------------------------------------- small helpers

        static GameObject Child(Transform parent, string name, Vector3 localPosition, int layer = -1, string tag = null, bool active = true)
        {
            GameObject go = Kit.Go(name, parent, active);
            go.transform.localPosition = localPosition;
            go.layer = layer >= 0 ? layer : parent.gameObject.layer;
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        static BoxCollider Box(GameObject go, int layer, Vector3 size, bool trigger)
        {
            go.layer = layer;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, size.y * 0.5f, 0f);
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static CapsuleCollider Capsule(GameObject go, Vector3 center, float radius, float height)
        {
            CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
            capsule.center = center;
            capsule.radius = radius;
            capsule.height = height;
            return capsule;
        }

        static Material Blank(string shader)
        {
            Material material = new Material(Shader.Find(shader));
            material.name = "Blank";
            return material;
        }

        static AudioClip Clip(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }
}
