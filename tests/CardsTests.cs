/*
 * Drives the "cards" scene through the Play harness and reads game state only from label texts and
 * from which objects the screen shows. Rank turns the card label into a number, Stock adds up the
 * three stock labels, and Guess sends one vertical d-pad press and then releases it. Most tests
 * set UnityEngine.Random.seed first so that deals, bonuses and spawns repeat, then start a game
 * with a centre tap. The last test switches to the "chopper" scene to check background scrolling.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CardsTests
{
    /// <summary>The rank of the card shown: A is 1, J 11, Q 12, K 13.</summary>
    static int Rank()
    {
        // The label is a suit symbol, a newline, then the rank, so index 1 holds the rank: "♠\n10"
        // gives "10".
        string rank = Play.Text("CardLabel").Split('\n')[1];
        // Only A, J, Q and K are mapped by hand. Every other label goes to int.Parse, which throws
        // on anything that is not a number.
        return rank == "A" ? 1 : rank == "J" ? 11 : rank == "Q" ? 12 : rank == "K" ? 13 : int.Parse(rank);
    }

    static int Stock()
    {
        // Each of the three labels must hold a plain integer, or int.Parse throws. Food 1, drink 0
        // and entertainment 1 give 2.
        return int.Parse(Play.Text("FoodStockLabel")) + int.Parse(Play.Text("DrinkStockLabel")) + int.Parse(Play.Text("EntertainmentStockLabel"));
    }

    static string Guess(Play play, int direction)
    {
        // Direction 1 guesses higher and -1 lower. The release to 0 makes the next call a fresh
        // press, which the held-axis check at the end of the first test relies on.
        return play.Run("axis dPadVertical " + direction, "axis dPadVertical 0");
    }

    static Play StartGame(Play play)
    {
        // The centre tap leaves the start screen, and the 0.2 s wait lets the first card show
        // before callers read labels.
        play.Run("tap 360 300", "wait 0.2");
        return play;
    }

    [Fact]
    public void GuessesScoreUntilAWrongOneRevealsTheCardAndEndsTheGame()
    {
        // With a fixed seed the cards dealt, and so the length of the game, are the same on every
        // run.
        UnityEngine.Random.seed = 5;
        Play play = StartGame(new Play("cards"));
        Assert.Equal("9 Plays", Play.Text("CardPlaysLabel"));
        Assert.Matches("^[♥♦♣♠]\n(A|[2-9]|10|J|Q|K)$", Play.Text("CardLabel"));

        string output = "";
        int score = 0;
        // The cap of 60 stops the loop if the game never ends.
        while (!Play.Shown("CardGameOverLabel") && score < 60)
        {
            int shown = Rank();
            // Guessing higher on 1 to 7 and lower on 8 to 13 picks the side with more ranks: a 7
            // guesses higher, an 8 lower.
            bool higher = shown <= 7;
            output = Guess(play, higher ? 1 : -1);
            if (!Play.Shown("CardGameOverLabel"))
            {
                // Each correct guess adds exactly one point. The check after it uses >= and <=, so
                // a tie counts as correct.
                Assert.Equal(++score, int.Parse(Play.Text("CardScoreLabel")));
                Assert.True(higher ? Rank() >= shown : Rank() <= shown);
            }
            else
            {
                // At game over the new card stays shown, and it must lie strictly on the wrong
                // side of the guess.
                Assert.True(higher ? Rank() < shown : Rank() > shown, "the revealed card beats the guess");
            }
        }
        // This is a fresh temporary folder with no earlier score, so the high score must equal
        // this game's score.
        Assert.Equal(score.ToString(), Play.Text("CardFinalScoreLabel"));
        Assert.Equal(score.ToString(), Play.Text("CardHighScoreLabel"));
        Assert.Contains("[play games] score " + score, output);
        Assert.True(File.Exists(Path.Combine(play.Folder, "WoodGuyJrSaveData.dat")));

        // Holding a direction makes one guess only; a tap goes back to the start screen.
        play.Run("tap 360 300");
        Assert.True(Play.Shown("CardTitle"));
        StartGame(play);
        // The axis is held at 1 for half a second with no release, and the score may rise by at
        // most one.
        play.Run("axis dPadVertical 1", "wait 0.5");
        Assert.True(int.Parse(Play.Text("CardScoreLabel")) <= 1);
    }

    [Fact]
    public void DownOnAnAceCountsAsHigher()
    {
        UnityEngine.Random.seed = 7;
        Play play = StartGame(new Play("cards"));
        // Deals continue, with a restart after each loss, until an ace shows. The 400 cap bounds
        // the search.
        for (int guesses = 0; guesses < 400 && Rank() != 1; guesses++)
        {
            Guess(play, Rank() <= 7 ? 1 : -1);
            if (Play.Shown("CardGameOverLabel"))
            {
                play.Run("tap 360 300");
                StartGame(play);
            }
        }
        Assert.Equal(1, Rank());
        int score = int.Parse(Play.Text("CardScoreLabel"));
        // Every other rank is above 1, yet a down guess on an ace is still scored as correct.
        Guess(play, -1);
        Assert.False(Play.Shown("CardGameOverLabel"));
        Assert.Equal(score + 1, int.Parse(Play.Text("CardScoreLabel")));
    }

    [Fact]
    public void BonusShowsWithinTheRewardRoundsAndIsPaidIntoTheStockOnTheNextCard()
    {
        UnityEngine.Random.seed = 3;
        Play play = StartGame(new Play("cards"));
        int cards = 0;
        // cards counts guesses in the current game only. It goes back to 0 whenever a loss forces
        // a restart.
        while (!Play.Shown("BonusSprite"))
        {
            Guess(play, Rank() <= 7 ? 1 : -1);
            if (Play.Shown("CardGameOverLabel"))
            {
                cards = 0;
                play.Run("tap 360 300");
                StartGame(play);
                continue;
            }
            Assert.True(++cards <= 5, "a bonus within m_maxRewardRound cards");
        }
        int stock = Stock();
        Guess(play, Rank() <= 7 ? 1 : -1);
        // The bonus is paid as exactly one unit of stock on the next card, and its sprite goes
        // away.
        Assert.Equal(stock + 1, Stock());
        Assert.False(Play.Shown("BonusSprite"));
    }

    [Fact]
    public void FallingItemsSpawnInLanesDriftAreCollectedAndRecycled()
    {
        UnityEngine.Random.seed = 11;
        Play play = StartGame(new Play("cards"));
        // UpdateDroppingItem is sent by hand with the argument shown, so the test decides how far
        // the falling items advance.
        play.Run("send DroppingItems UpdateDroppingItem 24");
        GameObject[] enemies = Engine.Objects.Where(go => go.name == "Enemy(Clone)").ToArray();
        Assert.InRange(enemies.Length, 1, 3);
        float x = enemies[0].transform.localPosition.x;
        play.Run("send DroppingItems UpdateDroppingItem 8");
        // Each update of 8 moves an enemy 2 units toward x = 0: from x = 5 to 3, from x = -5 to
        // -3. The comparison is to three decimals.
        Assert.Equal(Math.Sign(-x) * 2f, enemies[0].transform.localPosition.x - x, 3);

        int score = int.Parse(Play.Text("CardScoreLabel"));
        play.Run("send DroppingItems UpdateDroppingItem 8", "touch Food(Clone) Player");
        Assert.Equal(score + 10, int.Parse(Play.Text("CardScoreLabel")));
        Assert.Equal("1", Play.Text("FoodStockLabel"));
        play.Run("send DroppingItems UpdateDroppingItem 32", "touch Supplies(Clone) Player");
        Assert.Equal(2, Stock());
        play.Run("touch Enemy(Clone) Bullet");
        // The food, the supplies and the enemy shot by a Bullet together add 30 to the score that
        // was read before them.
        Assert.Equal(score + 30, int.Parse(Play.Text("CardScoreLabel")));

        // Past the bottom edge an item is parked, its collider off, and the next wave reuses it.
        play.Run("send DroppingItems UpdateDroppingItem 40");
        Assert.True(enemies[0].transform.position.y < -50000f);
        // A parked enemy's collider is off, so the touch reports no contact.
        Assert.Contains("no contact", play.Run("touch Enemy(Clone) Player"));
        play.Run("send DroppingItems UpdateDroppingItem 24");
        Assert.True(enemies[0].transform.position.y > 0f, "the first parked enemy is spawned again");

        // Renaming the on-screen enemy makes the touch command hit it and not a parked clone with
        // the same name.
        GameObject live = Engine.Objects.First(go => go.name == "Enemy(Clone)" && go.transform.position.y > -100f);
        live.name = "LiveEnemy";
        play.Run("touch LiveEnemy Player");
        Assert.True(Play.Shown("CardGameOverLabel"));
    }

    [Fact]
    public void BackgroundFillsTheScreenAtResetAndScrollsRecyclingPieces()
    {
        Play play = new Play("chopper");
        play.Run("tap 360 300");
        GameObject[] grass = Engine.Objects.Where(go => go.name == "Grass(Clone)" && go.activeSelf).OrderBy(go => go.transform.localPosition.y).ToArray();
        // Right after the start, grass pieces cover local y from at most -16 to at least 32.
        Assert.True(grass.First().transform.localPosition.y <= -16f && grass.Last().transform.localPosition.y >= 32f, "the layer covers the screen");
        float y = grass[0].transform.localPosition.y;
        GameObject cloud = Engine.Objects.First(go => go.name == "Cloud(Clone)" && go.activeSelf);
        float cloudY = cloud.transform.localPosition.y;

        play.Run("send TreeChopper UpdateBackground 4");
        Assert.Equal(y - 4f, grass[0].transform.localPosition.y, 3);
        // Clouds move half as far as grass: an update of 4 moves grass 4 and clouds 2.
        Assert.Equal(cloudY - 2f, cloud.transform.localPosition.y, 3);

        // Once a piece has left at the bottom, the pool stops growing: pieces are reused.
        int made = 0;
        for (int i = 0; i < 80; i++)
        {
            play.Run("send TreeChopper UpdateBackground 4");
            // The count is taken at i == 30, once pieces have scrolled off the bottom. It must
            // match the count after all 80 updates.
            made = i == 30 ? Engine.Objects.Count(go => go.name == "Grass(Clone)") : made;
        }
        Assert.Equal(made, Engine.Objects.Count(go => go.name == "Grass(Clone)"));
        // Every active grass piece stays within -48 to 48 in local y.
        Assert.All(Engine.Objects.Where(go => go.name == "Grass(Clone)" && go.activeSelf), go => Assert.InRange(go.transform.localPosition.y, -48f, 48f));
    }
}
