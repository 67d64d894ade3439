using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public class ProfileTests : IDisposable
    {
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));

        public ProfileTests()
        {
            StandIn.Reset();
            Directory.CreateDirectory(dataPath);
            StandIn.persistentDataPath = dataPath;
        }

        static DataBase Start()
        {
            DataBase dataBase = new GameObject("DataBase").AddComponent<DataBase>();
            dataBase.Inital();
            return dataBase;
        }

        [Fact]
        public void SettingsSurviveARestart()
        {
            DataBase first = Start();
            Assert.True(first.sound);
            first.sound = false;
            first.graphicsLevel = 3;
            first.AddPlayerExp(2500);
            first.Save();

            StandIn.Reset();
            StandIn.persistentDataPath = dataPath;
            DataBase second = Start();
            Assert.False(second.sound);
            Assert.Equal(3, second.graphicsLevel);
            Assert.Equal(3, second.GetPlayerLevel);
        }

        public void Dispose()
        {
            StandIn.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
