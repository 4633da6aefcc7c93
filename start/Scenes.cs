// The scenes the start program can load: `chopper` (the mobile app as it ships, the default), `cards`
// (the same app with the higher-or-lower card game playing) and `space` (the larger game's parts).
using System;
using UnityEngine;

namespace Start
{
    public static class Scenes
    {
        public static void Load(string scene)
        {
            switch (scene)
            {
                case "chopper":
                    Engine.LoadScene(() => ChopperScene.Build(true));
                    break;
                case "cards":
                    Engine.LoadScene(CardsScene.Build);
                    break;
                case "space":
                    Engine.LoadScene(SpaceScene.Build);
                    break;
                default:
                    throw new ArgumentException("no scene named " + scene + " (chopper, cards, space)");
            }
        }
    }
}
