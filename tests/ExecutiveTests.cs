using UnityEngine;
using Xunit;
using static Start.SceneBuilder;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExecutiveTests
{
    [Fact]
    public void HiredExecutiveDecaysEachStepAndFoodRaisesItsBoost()
    {
        Engine.LoadScene(() =>
        {
            GameObject hud = Obj("HUD");
            Add<ManagerHUD>(hud, "m_foodLabel", Label("Food", hud, ""), "m_drinkLabel", Label("Drink", hud, ""), "m_entertainmentLabel", Label("Fun", hud, ""));
            Add<AdvisorDataFile>(Obj("AdvisorData"), "m_tutorialLocs", new[] { "_TUTORIAL_COLLECT_EXECUTIVE", "_TUTORIAL_RACING" });
            Add<Advisor>(Obj("Advisor"), "m_dialogLabel", Label("AdvisorLabel", null, "", false));
            object[] executives = new object[12];
            for (int i = 0; i < executives.Length; i++)
            {
                executives[i] = Make<ExecutiveManager.ExecutiveSettings>("HungerNeedsDecay", 5f, "ThirstNeedsDecay", 5f, "HappynessNeedsDecay", 5f,
                    "MaxPositiveProductionBoost", 20f, "MaxNegativeProductionBoost", -10f);
            }
            Add<ExecutiveManager>(Obj("ExecutiveManager"), "executives", executives, "m_timeBetweenStatDecay", 1f);
        });
        ExecutiveManager.ItemQuantity[0] = 1;

        ExecutiveManager.CollectedExecutive(BusinessmanManager.EBusinessmanType.ExecutiveOne);
        for (int i = 0; i < 31; i++)
        {
            Engine.Frame(1f / 30f);
        }
        Assert.Equal(11f, ExecutiveManager.TotalProductionBoost, 3);

        Assert.True(ExecutiveManager.GiveItem(0, ExecutiveManager.NeedsItemType.Food));
        Assert.Equal("0", Engine.Find("Food").GetComponent<UILabel>().text);
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame(1f / 30f);
        }
        Assert.Equal(11.5f, ExecutiveManager.TotalProductionBoost, 3);
    }
}
