// The start: does the engine's part on the stand-in. It registers the scenes, loads the first one, runs the
// frame loop and turns each line of standard input into what a player does (see Ui.Run); the screen is each
// Debug.Log line and each UI Text whose text changes, with its object's path.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            StandIn.TextChanged += (text, value) =>
            {
                if (!Scenes.building && text.gameObject.scene.IsValid())
                {
                    Console.WriteLine(Ui.PathOf(text.transform) + ": " + value);
                }
            };
            // Unlike Unity, which reads build settings, scenes exist here only once registered, so
            // this precedes LoadScene(0).
            Scenes.Register();
            SceneManager.LoadScene(0);
            StandIn.Play(1f);

            string line;
            while (!StandIn.quitRequested && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    if (!Ui.Run(line))
                    {
                        Console.WriteLine("? nothing on the screen answers: " + line);
                    }
                }
                catch (Exception exception)
                {
                    // a line the start cannot read is logged as Unity logs an exception, and the next line is read
                    Debug.LogException(exception);
                }
            }
            return 0;
        }
    }
}
