using UnityEngine;
namespace Start
{
    public static class CardsScene
    {
        public static void Build() { ChopperScene.Build(false); }
    }
}
