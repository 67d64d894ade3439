// The start's build settings: the scenes in build order. Index 0 is the menu; 1 to 11 are the maps, in the order
// StartMenu.GetMapName gives them (RecordBoard names the map from its build index). One flat ground serves all maps.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public const string Menu = "StartMenu";
        public static readonly string[] Maps = { "Isolated", "Cache", "SandStorm", "Village", "DeadBlock", "Bunker", "Peak", "Metro", "Parking", "Forest", "Office" };

        // True while a scene is being built: the texts it starts with are not changes on the screen.
        public static bool building;

        public static void Register()
        {
            StandIn.RegisterScene(Menu, () => Build(MenuScene.Build));
            foreach (string map in Maps)
            {
                StandIn.RegisterScene(map, () => Build(MapScene.Build));
            }
        }

        /// <summary>
        /// Unity loads a scene's objects from its scene file; here code builds them.
        /// </summary>
        static void Build(System.Action build)
        {
            building = true;
            build();
            building = false;
        }
    }
}
