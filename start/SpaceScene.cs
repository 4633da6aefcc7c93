using UnityEngine;
using static Start.SceneBuilder;

namespace Start
{
    public static class SpaceScene
    {
        public static void Build() { }

        /// <summary>The executive manager with twelve executives' settings.</summary>
        public static ExecutiveManager Executives(GameObject go)
        {
            object[] executives = new object[12];
            for (int i = 0; i < executives.Length; i++)
            {
                executives[i] = Make<ExecutiveManager.ExecutiveSettings>("type", BusinessmanManager.EBusinessmanType.ExecutiveOne + i,
                    "HungerNeedsDecay", 5f, "ThirstNeedsDecay", 4f, "HappynessNeedsDecay", 3f,
                    "MaxPositiveProductionBoost", 20f, "MaxNegativeProductionBoost", -10f);
            }
            return Add<ExecutiveManager>(go, "executives", executives, "m_timeBetweenStatDecay", 1f);
        }
    }
}
