/*
 * Drives the "space" scene: racing gates, executive needs, the scrolling background and a
 * particle. The assembly attribute turns off parallel test runs for every test class, because the
 * tests share static state such as RacingController.gateList, MainGameController.State and the
 * managers' settings. RaceAppears waits the ten seconds until a race spawns with four to six
 * gates. Gate colours are compared through their ToString text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SpaceTests
{
    static string Colour(RacingGate gate)
    {
        // Reads the colour from the shared material of the first Renderer on the gate or its
        // children.
        return gate.GetComponentInChildren<Renderer>().sharedMaterial.color.ToString();
    }

    /// <summary>Waits for the race's spawn time: the first gate highlighted, the rest hidden.</summary>
    static Play RaceAppears()
    {
        Play play = new Play("space");
        play.Run("wait 10");
        Assert.InRange(RacingController.gateList.Count, 4, 6);
        return play;
    }

    [Fact]
    public void RaceThroughTheGatesInOrderForTheRewardScreen()
    {
        Play play = RaceAppears();
        RacingGate[] gates = RacingController.gateList.ToArray();
        Assert.Equal(Color.yellow.ToString(), Colour(gates[0]));
        // The first gate shows the gate count and the last shows 1. The last is hidden, so its
        // TextMesh is found with includeInactive set to true.
        Assert.Equal(gates.Length.ToString(), gates[0].GetComponentInChildren<TextMesh>().text);
        Assert.Equal("1", gates[gates.Length - 1].GetComponentInChildren<TextMesh>(true).text);
        Assert.All(gates.Skip(1), gate => Assert.False(gate.gameObject.activeSelf));
        Assert.Equal(Localization.Get("_TUTORIAL_RACING"), Play.Text("AdvisorLabel"));
        Assert.True(Play.Shown("AdvisorLabel"));

        // Out of order, a gate is not counted.
        gates[1].gameObject.SetActive(true);
        // The second gate is shown by hand and touched out of order, and no race timer appears.
        play.Run("touch " + gates[1].name + " Ship");
        Assert.False(Play.Shown("RaceTimeLabel"));

        play.Run("touch " + gates[0].name + " Ship");
        Assert.True(gates[0].passed);
        // Touching the first gate starts the race clock at about 10 s.
        Assert.InRange(float.Parse(Play.Text("RaceTimeLabel")), 9.9f, 10f);
        Assert.All(gates, gate => Assert.True(gate.gameObject.activeSelf));
        // A passed gate turns green and the next one turns yellow.
        Assert.Equal(Color.green.ToString(), Colour(gates[0]));
        Assert.Equal(Color.yellow.ToString(), Colour(gates[1]));
        play.Run("touch " + gates[1].name + " Ship");
        // The second gate takes the clock to about 13 s, three seconds more.
        Assert.InRange(float.Parse(Play.Text("RaceTimeLabel")), 12.9f, 13f);
        for (int i = 2; i < gates.Length; i++)
        {
            play.Run("touch " + gates[i].name + " Ship");
        }
        Assert.True(Play.Shown("TransitionLabel"));
        // Passing the last gate pauses the game behind a transition; 2.5 s later play resumes on
        // the reward screen.
        Assert.Equal(MainGameController.EState.Pause, MainGameController.State);

        string output = play.Run("wait 2.5");
        Assert.Equal(MainGameController.EState.GamePlay, MainGameController.State);
        Assert.Equal("Race complete!", Play.Text("RewardTitle"));
        Assert.StartsWith("Time remaining: ", Play.Text("RewardStat1"));
        Assert.Equal("Checkpoints: " + gates.Length, Play.Text("RewardStat2"));
        Assert.Contains("Stat STAT_RaceCompleted: ", output);
        // Every gate goes back to the pool, inactive and not in use, and the list is emptied.
        Assert.All(gates, gate => Assert.False(gate.gameObject.activeSelf || gate.GetComponent<PooledObject>().inUse));
        Assert.Empty(RacingController.gateList);
    }

    [Fact]
    public void RaceRunsOutOfTimeOrIsClearedWhenNobodyStartsIt()
    {
        Play play = RaceAppears();
        // The race is started and then left past its 10 s clock, so it ends out of time with no
        // time stat.
        play.Run("touch " + RacingController.gateList[0].name + " Ship", "wait 10.1");
        Assert.Equal("Out of time!", Play.Text("RewardTitle"));
        Assert.False(Play.Shown("RewardStat1"));
        Assert.Empty(RacingController.gateList);

        play = RaceAppears();
        play.Run("wait 29");
        Assert.NotEmpty(RacingController.gateList);
        play.Run("wait 1.1");
        // An unstarted race is still there 29 s after it spawns and gone by 30.1 s, with no reward
        // screen.
        Assert.Empty(RacingController.gateList);
        Assert.False(Play.Shown("RewardTitle"));
    }

    [Fact]
    public void WithNoFreeGateInThePoolTheRaceArrivesAFrameLaterWithOneEndGate()
    {
        Play play = new Play("space");
        // Marking every pooled object in use leaves no free gate when the race spawns.
        foreach (PooledObject pooled in Play.Get<ObjectPoolManager>("ObjectPoolManager").GetComponentsInChildren<PooledObject>(true))
        {
            pooled.inUse = true;
        }
        // The extra 0.5 s lets the delayed race arrive; no exception may be printed.
        string output = play.Run("wait 10", "wait 0.5");
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(Localization.Get("_TUTORIAL_RACING"), Play.Text("AdvisorLabel"));
        RacingGate[] gates = RacingController.gateList.ToArray();
        Assert.InRange(gates.Length, 4, 6);
        // Exactly one gate is an EndGate.
        Assert.Single(gates, gate => gate.name.StartsWith("EndGate"));
        Assert.Equal(Color.yellow.ToString(), Colour(gates[0]));
        Assert.Equal("1", gates[gates.Length - 1].GetComponentInChildren<TextMesh>(true).text);
    }

    [Fact]
    public void ExecutivesDecayAndAreFedFromTheStock()
    {
        Play play = new Play("space");
        // With nothing in stock, giving food fails.
        Assert.Contains("GiveItem returned False", play.Run("send ExecutiveManager GiveItem 0 Food"));
        string output = play.Run("send ExecutiveManager CollectedExecutive ExecutiveOne");
        Assert.Contains("Stat STAT_NumExecutivesEver: 1", output);
        Assert.Equal(Localization.Get("_TUTORIAL_COLLECT_EXECUTIVE"), Play.Text("AdvisorLabel"));
        // Needs 75 of 100 between -10 and +20 give 12.5.
        Assert.Equal(12.5f, ExecutiveManager.TotalProductionBoost, 3);

        // One decay step: hunger 70, thirst 71, happiness 72.
        Assert.Contains("Stat STAT_NumOfHappyExecutives: 1", play.Run("wait 1"));
        // One decay step gives 70, 71 and 72, an average of 213 / 300 = 0.71. That maps to -10 +
        // 0.71 * 30 = 11.3.
        Assert.Equal(-10f + 0.71f * 30f, ExecutiveManager.TotalProductionBoost, 3);

        // The first value sets the food count, here to 2.
        play.Run("send ExecutiveManager set_ItemQuantity 2,0,0");
        Assert.Contains("GiveItem returned True", play.Run("send ExecutiveManager GiveItem 0 Food"));
        Assert.Equal("1", Play.Text("FoodStockLabel"));
        // One food raises hunger from 70 to 90 and leaves 1 in stock. A second takes it to 100,
        // not 110.
        Assert.Equal((90 + 71 + 72) / 300f, ExecutiveManager.GetExecutivesAverageHappiness(), 3);
        Assert.Contains("GiveItem returned True", play.Run("send ExecutiveManager GiveItem 0 Food"));
        Assert.Equal((100 + 71 + 72) / 300f, ExecutiveManager.GetExecutivesAverageHappiness(), 3);
        play.Run("send ExecutiveManager set_ItemQuantity 1,0,0");
        Assert.Contains("GiveItem returned False", play.Run("send ExecutiveManager GiveItem 0 Food"));
        // When the gift fails, the food count stays at 1.
        Assert.Equal(1, ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Food]);

        // Down to 50 happiness an executive is no longer happy.
        Assert.Contains("Stat STAT_NumOfAngryExecutives: 1", play.Run("wait 8"));

        // A second hire of the same executive still averages over the one executive.
        play.Run("send ExecutiveManager CollectedExecutive ExecutiveOne");
        // After the second hire the average uses the one executive's current stats, divided by 300
        // as for a single executive.
        ExecutiveManager.ExecutiveSettings executive = ExecutiveManager.GetExecutiveInfomations()[0];
        Assert.Equal((executive.currentHungerStat + executive.currentThirstStat + executive.currentHappynessStat) / 300f,
            ExecutiveManager.GetExecutivesAverageHappiness(), 3);
    }

    [Fact]
    public void BackgroundScrollsAndFitsTheCamera()
    {
        Play play = new Play("space");
        Material material = Play.Get<Renderer>("Background").sharedMaterial;
        play.Run("wait 2");
        // The offset is time times 0.1 wrapped into 0 to 1: at 12 s, 1.2 becomes 0.2.
        Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1f), material.GetTextureOffset("_MainTex").y, 3);
        // An orthographic size of 5 on a 720x1280 screen sees 5.625 by 10 units.
        Assert.Equal(new Vector3(5.625f, 10f, 0f), Engine.Find("Background").transform.localScale);
    }

    [Fact]
    public void ParticleDestroysItselfWithinASecondOfStopping()
    {
        Play play = new Play("space");
        play.Run("wait 2");
        Assert.True(Play.Shown("Particle"));
        // The particle is stopped and then waited on for a second, after which it no longer
        // exists.
        play.Run("send Particle Stop", "wait 1");
        Assert.Null(Engine.Find("Particle"));
    }
}
