using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // Each test starts the game afresh, as the start does: the stand-in reset, the scenes registered, the profile
    // in a folder of its own; it plays simulated time and acts through the same handlers as a player.
    public abstract class Play : IDisposable
    {
        protected readonly List<string> exceptions = new List<string>();
        /// <summary>
        /// A unique folder per test, so no profile carries from one test to the next.
        /// </summary>
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));

        protected Play()
        {
            Directory.CreateDirectory(dataPath);
            Fresh();
            Application.logMessageReceived += Logged;
        }

        // The stand-in reset, the lobby's role as a new start has it, the profile folder kept, the scenes registered.
        void Fresh()
        {
            StandIn.Reset();
            DataBase.Soldier = true;
            DataBase.Commander = DataBase.CommanderZom = false;
            // The same folder is set again on Restart, so the saved profile survives it.
            StandIn.persistentDataPath = dataPath;
            Scenes.Register();
        }

        void Logged(string condition, string stackTrace, LogType type)
        {
            // Only exceptions are collected; logged errors and warnings do not fail a test.
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        }

        // The menu, as the start shows it.
        protected static void Menu()
        {
            SceneManager.LoadScene(0);
            // One simulated second lets the menu's start-up run.
            StandIn.Play(1f);
        }

        // A match as host, started from the menu as a player does: the mode and difficulty picked, the map
        // loaded, the host started and the rules applied; the round has begun when it returns.
        protected static void Match(int mode = 1, int difficulty = 0)
        {
            Menu();
            // Mode 1 and difficulty 0 unless given.
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.ChangeMode " + mode, "StartMenu.ChangeDifficulty " + difficulty, "StartMenu.StartGame");
            StandIn.Play(2f);
        }

        // A line of input, as the start takes it.
        protected static void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                // A line no handler takes fails the test with the line's text.
                Assert.True(Ui.Run(line), "nothing answers: " + line);
            }
        }

        // The text a UI object shows; it must be on the screen.
        protected static string Shown(string path)
        {
            GameObject shown = GameObject.Find(path);
            // A missing object fails with its path instead of a NullReferenceException.
            Assert.True(shown != null, "not on the screen: " + path);
            return shown.GetComponent<Text>().text;
        }

        protected static bool Visible(string path)
        {
            // GameObject.Find finds only active objects, so an inactive one counts as hidden.
            return GameObject.Find(path) != null;
        }

        // The loadout menu opens 5 s into the round; the choices made, Apply, and the takeover of an AI soldier
        // (the repeating request every 2 s, the deferred callback) done.
        protected static PlayerState TakeSoldier(params string[] loadout)
        {
            Do("wait 5");
            Do(loadout);
            Do("WeaponAllocateMenu.Apply", "wait 3");
            Assert.True(PlayerControl.player != null, "no soldier taken");
            return PlayerControl.player.GetComponent<PlayerState>();
        }

        // The host player's stats.
        protected static DataTemp.PlayerStats MyStats()
        {
            // Null when no stats match the host's netId.
            return DataTemp.dataTemp.playerStats.Find(p => p.networkID == NetworkPlayerCtrl.networkCtrl.netId);
        }

        // A zombie stood on the ground where the crosshair's ray passes at the given height.
        protected static void OnCrosshair(EnemyState zombie, float height)
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
            // The ray must slope down. Example: origin y 1.6, direction y -0.2, height 0.8 gives a
            // distance of (1.6 - 0.8) / 0.2 = 4.
            Vector3 at = ray.origin + ray.direction * ((ray.origin.y - height) / -ray.direction.y);
            // y 0 puts the zombie's feet on the ground, so the ray meets its body at that height.
            zombie.transform.position = new Vector3(at.x, 0f, at.z);
        }

        // The Sandbox host opens the rules menu, picks the options (lines of input) and applies them, closing the menu.
        protected static void ApplyRules(params string[] picks)
        {
            // The same call opens the menu here and closes it after Apply.
            Do("PlayerControl.RulesMenuOnClick");
            Do(picks);
            Do("RulesMenu.ApplyRulesData", "PlayerControl.RulesMenuOnClick");
        }

        // Back to the menu scene, as a new start of the game (the profile on disk stays).
        protected void Restart()
        {
            // Fresh keeps dataPath, so whatever was saved loads again.
            Fresh();
            Menu();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Logged;
            StandIn.Reset();
            // Recursive, because the game writes files into the folder.
            Directory.Delete(dataPath, true);
        }
    }
}
