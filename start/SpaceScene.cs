using UnityEngine;
namespace Start
{
    public static class SpaceScene
    {
        public static void Build() { }
    }
}
