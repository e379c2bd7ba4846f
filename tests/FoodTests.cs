/*
 * Each test loads game3_gameplay or its result scene, then either narrows the spawner's food list,
 * drops a food prefab onto a character or calls GameManager.instance directly, and waits before
 * reading score text, health sliders, bar colours and the scene name. OnlyFood must run after
 * loading, since it rewrites the live spawner's obyekMakanan array, and Feed draws its prefab from
 * that same array. Data.isWin and Data.level are static and outlive a scene change, so tests
 * preset them before loading to show the game overwrites them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The food game, its result scene and the health bar.</summary>
public class FoodTests : SceneTest
{
    /// <summary>Leaves the spawner only the food of that tag.</summary>
    private static void OnlyFood(string tag)
    {
        MunculMakanan spawner = Get<MunculMakanan>("Spawner");
        // Only food of this tag spawns for the rest of the test; a tag no prefab has leaves the
        // spawner an empty array.
        spawner.obyekMakanan = spawner.obyekMakanan.Where(f => f.tag == tag).ToArray();
    }

    /// <summary>Drops one food of that tag onto the character.</summary>
    private static void Feed(string character, string tag)
    {
        // First throws when the array holds no food of the tag, as after OnlyFood with the other
        // tag.
        GameObject prefab = Get<MunculMakanan>("Spawner").obyekMakanan.First(f => f.tag == tag);
        Object.Instantiate(prefab, Find(character).transform.position, Quaternion.identity);
        // A short wait lets the dropped food reach the character before the caller reads health.
        Run("wait 0.02");
    }

    /// <summary>The spawned food in the scene, of either tag.</summary>
    private static Rigidbody2D[] Foods() =>
        Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None).Where(rb => rb.name.StartsWith("Food")).ToArray();

    [Fact]
    public void FoodSpawnsEveryJedaSecondsAtTheSpawner()
    {
        // No food by 0.7 s, one by 0.9 s at y -2.17 and x between 7.3 and 8, and a second by 1.7
        // s.
        Run("load game3_gameplay", "wait 0.7");
        Assert.Equal(0, Foods().Length);
        Run("wait 0.2");
        Vector2 food = Foods().Single().transform.position;
        Assert.Equal(-2.17f, food.y, 3);
        Assert.InRange(food.x, 7.3f, 8f);
        Run("wait 0.8");
        Assert.Equal(2, Foods().Length);
    }

    [Fact]
    public void RightFoodScoresWithAStreakWrongFoodCostsHealth()
    {
        Run("load game3_gameplay");
        OnlyFood("Food1");
        // Both characters take a Food1, two right items in a row, which gives 200 then 440 as in
        // the streak test; a wrong item then takes 0.2 from the other bar and leaves the score.
        Run("hold S 0.4", "hold DownArrow 0.4", "wait 2.4");
        Assert.Equal("440", TextOf("ScoreText"));
        Assert.Equal(1f, Get<Slider>("Health1").value);
        Run("hold W 0.4", "wait 2.2");
        Assert.Equal(0.8f, Get<Slider>("Health2").value, 3);
        Assert.Equal("440", TextOf("ScoreText"));
    }

    [Fact]
    public void StreakBonusGrowsToAHundredAndAWrongItemEndsIt()
    {
        Run("load game3_gameplay");
        var scores = new List<string>();
        foreach (bool right in new[] { true, true, true, true, true, true, false, true })
        {
            GameManager.instance.AddScore(right);
            scores.Add(TextOf("ScoreText"));
        }
        // The gains are 200, 240, 260, 280, 300 and 300, so the streak bonus grows 40, 60, 80, 100
        // and stops at 100; the wrong item adds 0 and the next right item is back to 200.
        Assert.Equal(new[] { "200", "440", "700", "980", "1280", "1580", "1580", "1780" }, scores);
    }

    [Fact]
    public void HealthIsCappedAndTheBarColourFollowsIt()
    {
        Run("load game3_gameplay");
        var bars = new List<(float, Color)>();
        foreach (string food in new[] { "Food1", "Food2", "Food1", "Food2", "Food2", "Food1", "Food2", "Food2" })
        {
            Feed("Orang1", food);
            bars.Add((Get<Slider>("Health1").value, Get<Image>("Health1Fill").color));
        }
        Color green = Color.green, yellow = Color.yellow, red = Color.red;
        // Food1 heals 0.1 up to 1 and Food2 costs 0.2; the bar is green at 0.8 and above, yellow
        // from 0.7 down to 0.4, and red at 0.2.
        Assert.Equal(new[] { (1f, green), (0.8f, green), (0.9f, green), (0.7f, yellow), (0.5f, yellow), (0.6f, yellow), (0.4f, yellow), (0.2f, red) },
            bars.Select(b => ((float)System.Math.Round(b.Item1, 3), b.Item2)));
    }

    [Fact]
    public void ReachingTheTargetScoreWins()
    {
        Run("load game3_gameplay");
        OnlyFood("Food1");
        Run("hold S 0.4");
        // Waits in one-second steps, at most 30, and stops as soon as the scene changes.
        for (int i = 0; i < 30 && Engine.SceneName == "game3_gameplay"; i++) Run("wait 1");
        Run("show");
        Assert.Equal("game3_gameover", Engine.SceneName);
        Assert.Equal("You Win!", TextOf("ResultText"));
    }

    [Theory]
    [InlineData(true, 7)]
    [InlineData(false, 31)]
    public void EmptyHealthOrTheTimerLoses(bool eatWrongFood, int seconds)
    {
        // Presetting a win shows the loss writes isWin back to false.
        Data.isWin = true;
        Run("load game3_gameplay");
        OnlyFood("Food2");
        if (eatWrongFood) Run("hold S 0.4");
        Run($"wait {seconds}", "show");
        Assert.Equal("You Lose!", TextOf("ResultText"));
        Assert.False(Data.isWin);
    }

    [Fact]
    public void TheFirstOutcomeStands()
    {
        Run("load game3_gameplay");
        // The later loss is ignored once a win is recorded.
        GameManager.instance.GameOver(true);
        GameManager.instance.GameOver(false);
        Run("wait 0.2", "show");
        Assert.Equal("You Win!", TextOf("ResultText"));
    }

    [Fact]
    public void WinScreenReturnsToTheFoodGameAfterThreeSecondsWithDataReset()
    {
        Data.isWin = true;
        Data.level = 3;
        Run("load game3_gameover", "show");
        Assert.Equal("You Win!", TextOf("ResultText"));
        // The scene changes between 2.8 and 3.1 s, and the return resets isWin and puts level back
        // to 1 from the preset 3.
        Run("wait 2.8");
        Assert.Equal("game3_gameover", Engine.SceneName);
        Run("wait 0.3");
        Assert.Equal("game3_gameplay", Engine.SceneName);
        Assert.False(Data.isWin);
        Assert.Equal(1, Data.level);
    }

    [Fact]
    public void BoundaryDestroysFoodThatNobodyAte()
    {
        Run("load game3_gameplay", "wait 1");
        Rigidbody2D first = Foods().Single();
        // The first food, spawned by 1 s, still exists at 5.3 s and is gone by 5.8 s; every food
        // left is right of x -6.3.
        Run("wait 4.3");
        Assert.True(first != null);
        Run("wait 0.5");
        Assert.True(first == null);
        Assert.All(Foods(), food => Assert.True(food.transform.position.x > -6.3f));
    }

    [Fact]
    public void HealthManagerReducesAddsSetsAndOpensGameOverAtZero()
    {
        // The HealthBar slider runs from 0 to 100 while its fill runs from 0 to 1, so 70 gives
        // 0.7; adding 50 stops at 100.
        Run("load game3_gameplay", "send HealthBar ReduceHealth 30");
        Assert.Equal(70f, Get<Slider>("HealthBar").value);
        Assert.Equal(0.7f, Get<Image>("HealthBarFill").fillAmount, 3);
        Run("send HealthBar AddHealth 50");
        Assert.Equal(100f, Get<Slider>("HealthBar").value);
        Run("send HealthBar SetHealth 0", "show");
        Assert.Equal(0f, Get<Slider>("HealthBar").value);
        Assert.Equal("game3_gameplay", Engine.SceneName);
        // Setting health to 0 keeps the scene, but reducing it from 10 to 0 loads GameOver.
        Run("send HealthBar SetHealth 10", "send HealthBar ReduceHealth 10", "show");
        Assert.Equal("GameOver", Engine.SceneName);
    }
}
