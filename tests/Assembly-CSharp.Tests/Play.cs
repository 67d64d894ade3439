using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // Each test starts the game afresh, as the start does: the stand-in reset, the scenes registered, the profile
    // in a folder of its own; it plays simulated time and acts through the same handlers as a player.
    public abstract class Play : IDisposable
    {
        protected readonly List<string> exceptions = new List<string>();
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));

        protected Play()
        {
            StandIn.Reset();
            Directory.CreateDirectory(dataPath);
            StandIn.persistentDataPath = dataPath;
            Application.logMessageReceived += Logged;
            Scenes.Register();
        }

        void Logged(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        }

        // The menu, as the start shows it.
        protected static void Menu()
        {
            SceneManager.LoadScene(0);
            StandIn.Play(1f);
        }

        // A match as host, started from the menu as a player does: the mode and difficulty picked, the map
        // loaded, the host started and the rules applied; the round has begun when it returns.
        protected static void Match(int mode = 1, int difficulty = 0)
        {
            Menu();
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.ChangeMode " + mode, "StartMenu.ChangeDifficulty " + difficulty, "StartMenu.StartGame");
            StandIn.Play(2f);
        }

        // A line of input, as the start takes it.
        protected static void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Assert.True(Ui.Run(line), "nothing answers: " + line);
            }
        }

        // Back to the menu scene, as a new start of the game (the profile on disk stays).
        protected void Restart()
        {
            StandIn.Reset();
            StandIn.persistentDataPath = dataPath;
            Scenes.Register();
            Menu();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Logged;
            StandIn.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
