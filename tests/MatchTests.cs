/*
 * Each test loads game2_gameplay, usually waiting the one second until the ball launches, then
 * moves the ball by setting its position and linearVelocity together and reads scores, timer text,
 * panels, audio sources and animator triggers. Hit fires the ball at a building from one unit away
 * at speed 6, and Topple spaces three hits 1.5 s apart so play has resumed before each. The static
 * GameModeManager.gameMode must be set before loading, as it decides whether the computer or the
 * keys move the Goblin. The AI tests redirect Console output to read the logged AI state and
 * always restore it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ball match, its panels, pause, music and the computer opponent.</summary>
public class MatchTests : SceneTest
{
    /// <summary>Loads the match and waits for the ball's launch.</summary>
    private static void Load() => Run("load game2_gameplay", "wait 1");

    /// <summary>
    /// The position is written to the transform directly; the velocity goes to the rigidbody, so
    /// both start from the given values on the next step.
    /// </summary>
    private static void Place(Vector2 position, Vector2 velocity)
    {
        Find("Ball").transform.position = position;
        Get<Rigidbody2D>("Ball").linearVelocity = velocity;
    }

    /// <summary>Sends the ball straight at a building from one unit away.</summary>
    private static void Hit(string building)
    {
        Vector2 at = Find(building).transform.position;
        // The ball starts on the side facing the centre: a building at x 7 gives side -1, so the
        // ball starts at x 6 moving at +6.
        float side = at.x > 0 ? -1 : 1;
        Place(at + new Vector2(side, 0), new Vector2(-6 * side, 0));
        Run("wait 0.1");
    }

    /// <summary>Hits the three buildings of one side, each once play has resumed.</summary>
    private static void Topple(string side)
    {
        foreach (int i in new[] { 1, 2, 3 })
        {
            Hit(side + i);
            // 1.5 s covers the pause after a hit, so the next hit lands in running play.
            Run("wait 1.5");
        }
    }

    [Fact]
    public void BallLaunchesAfterOneSecondAndAHitScoresForTheOtherSideOnce()
    {
        // The ball is still at 0.9 s and moving at speed 6 by 1.1 s.
        Run("load game2_gameplay", "wait 0.9");
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Ball").linearVelocity);
        Run("wait 0.2");
        Assert.Equal(6f, Get<Rigidbody2D>("Ball").linearVelocity.magnitude, 3);
        // Hitting Tower2 scores for side 1; the same building hit again scores nothing, while
        // House1 scores for side 2.
        Hit("Tower2");
        Assert.Equal(("1", "0"), (TextOf("Score1Text"), TextOf("Score2Text")));
        Run("wait 1.5");
        Hit("Tower2");
        Assert.Equal("1", TextOf("Score1Text"));
        Hit("House1");
        Assert.Equal(("1", "1"), (TextOf("Score1Text"), TextOf("Score2Text")));
    }

    [Theory]
    [InlineData("Tower", "Knight Win!")]
    [InlineData("House", "Goblin Win!")]
    public void LastBuildingDownShowsTheWinnerStopsTheMusicAndPlaysTheSound(string side, string winner)
    {
        Load();
        Assert.True(Get<AudioSource>("BackgroundMusic").isPlaying);
        // Toppling all three towers gives the Knight the win, all three houses the Goblin.
        Topple(side);
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.Equal(winner, TextOf("WinnerText"));
        Assert.False(Get<AudioSource>("BackgroundMusic").isPlaying);
        Assert.True(Get<AudioSource>("GameOverUI").isPlaying);
    }

    [Theory]
    [InlineData("click RematchButton")]
    [InlineData("key R")]
    public void RematchRaisesEveryBuildingAndZeroesTheScores(string rematch)
    {
        Load();
        Topple("Tower");
        // After a rematch Tower3 scores again, which shows the buildings stand once more.
        Run(rematch, "wait 1");
        Assert.False(Find("GameOverPanel").activeSelf);
        Assert.Equal("0", TextOf("Score1Text"));
        Hit("Tower3");
        Assert.Equal("1", TextOf("Score1Text"));
    }

    [Fact]
    public void RDoesNothingWhilePlayRuns()
    {
        Load();
        Hit("Tower1");
        // R outside the game-over panel leaves the score of 1 as it was.
        Run("wait 1.5", "key R");
        Assert.Equal("1", TextOf("Score1Text"));
    }

    [Fact]
    public void RDuringTheHitPauseLeavesNoPendingRelaunchInTheNewMatch()
    {
        Load();
        Hit("Tower1");
        // The ball is placed still after the new match has begun; still being at that spot 0.5 s
        // later shows no relaunch carried over from the old match.
        Run("key R", "wait 1.1");
        Place(new Vector2(-2, 2), Vector2.zero);
        Run("wait 0.5");
        Assert.Equal(new Vector2(-2, 2), (Vector2)Find("Ball").transform.position);
    }

    [Fact]
    public void RoundTimerCountsDownAndRelaunchesTheBallFromItsStart()
    {
        Load();
        // The timer starts at 30 with two digits: "20" after 10.1 s and "01" after 29.9 s, with
        // the ball still where it was placed; at 30.1 s the timer is back to "30" and the ball
        // relaunches within one unit of the origin at speed 6.
        Place(new Vector2(-2, 2), Vector2.zero);
        Run("wait 10.1");
        Assert.Equal("20", TextOf("TimeText"));
        Run("wait 19.8");
        Assert.Equal("01", TextOf("TimeText"));
        Assert.Equal(new Vector2(-2, 2), (Vector2)Find("Ball").transform.position);
        Run("wait 0.2");
        Assert.Equal("30", TextOf("TimeText"));
        Assert.InRange(((Vector2)Find("Ball").transform.position).magnitude, 0f, 1f);
        Assert.Equal(6f, Get<Rigidbody2D>("Ball").linearVelocity.magnitude, 3);
    }

    [Fact]
    public void BallSpeedIsCappedAtMaxBallSpeed()
    {
        Load();
        // A velocity of (40, 30), speed 50, is cut to 15 after one step.
        Place(new Vector2(-3, 2), new Vector2(40, 30));
        Run("wait 0.02");
        Assert.Equal(15f, Get<Rigidbody2D>("Ball").linearVelocity.magnitude, 3);
    }

    [Fact]
    public void PlayersMoveWithTheirKeysAndAttackWithTheActionKey()
    {
        // Holding D for 0.4 s brings the Knight to about x -3 and LeftArrow the Goblin to about x
        // 3; B sets only the Knight's attack trigger.
        Run("load game2_gameplay", "hold D 0.4", "hold LeftArrow 0.4", "key B");
        Assert.Equal(-3f, Find("Knight").transform.position.x, 1);
        Assert.Equal(3f, Find("Goblin").transform.position.x, 1);
        Assert.True(Get<Animator>("Knight").GetBool("attackTrigger"));
        Assert.False(Get<Animator>("Goblin").GetBool("attackTrigger"));
    }

    [Fact]
    public void VsAiHandsTheGoblinToTheComputerAndCoopLeavesItToTheKeys()
    {
        // Against the computer the Goblin's PlayerController is off and RightArrow leaves it left
        // of x 5; with two players the AIController is off and the key carries it past x 6.
        GameModeManager.gameMode = GameMode.PlayerVsComputer;
        Run("load game2_gameplay", "hold RightArrow 0.4");
        Assert.False(Get<PlayerController>("Goblin").enabled);
        Assert.True(Find("Goblin").transform.position.x < 5);

        GameModeManager.gameMode = GameMode.PlayerVsPlayer;
        Run("load game2_gameplay", "hold RightArrow 0.4");
        Assert.False(Get<AIController>("Goblin").enabled);
        Assert.True(Find("Goblin").transform.position.x > 6);
    }

    [Fact]
    public void AiDefendsAttacksOrTakesPositionFromWhereTheBallIs()
    {
        GameModeManager.gameMode = GameMode.PlayerVsComputer;
        // Console output is captured to read the logged states and restored in finally, so a
        // failed assertion leaves no redirection for other tests.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Takes the latest line starting with "AI State", trimmed of the line break's carriage
            // return.
            string State() => log.ToString().Split('\n').Last(l => l.StartsWith("AI State")).Trim();
            Load();
            // A state holds for 1.5 s, so each new one comes from the ball as the hold ends.
            Place(new Vector2(-3, 3), Vector2.zero);
            Run("wait 0.5");
            Assert.Equal("AI State: Positioning", State());
            Run("wait 1.3");
            Vector2 ai = Find("Goblin").transform.position;
            // The ball sits two units below the AI and moves up toward it.
            Place(ai + new Vector2(0, -2), new Vector2(0, 2));
            Run("wait 0.2");
            Assert.Equal("AI State: Defending", State());
            Run("wait 1.3");
            ai = Find("Goblin").transform.position;
            // The ball is one unit beside the AI, on the side toward the centre, and still;
            // Attacking is matched by its start as the line may go on.
            Place(ai + new Vector2(ai.x > 4 ? -1 : 1, 0), Vector2.zero);
            Run("wait 0.2");
            Assert.StartsWith("AI State: Attacking", State());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void AiPositionsOnTheFarSideOfTheBallFromItsTarget()
    {
        GameModeManager.gameMode = GameMode.PlayerVsComputer;
        Load();
        // The target, House2 at y 0, lies below the ball, so the AI takes position above the ball.
        Place(new Vector2(-3, 0.4f), Vector2.zero);
        Run("wait 1.5");
        Assert.True(Find("Goblin").transform.position.y > 0.4f);
    }

    [Fact]
    public void BallAgainstAPlayerPlaysItsAttackAndTheBallsHit()
    {
        Load();
        // The ball at (-4, 0) moving left reaches the Knight within 0.1 s and sets both its attack
        // trigger and the ball's HitTrigger.
        Place(new Vector2(-4, 0), new Vector2(-6, 0));
        Run("wait 0.1");
        Assert.True(Get<Animator>("Knight").GetBool("attackTrigger"));
        Assert.True(Get<Animator>("Ball").GetBool("HitTrigger"));
    }

    [Fact]
    public void EscapePausesTimeAndMusicAndResumesThem()
    {
        Load();
        // While paused, the timer text and the ball's position stay the same through two seconds;
        // the second Escape hides the panel, restarts the music, and the ball moves again within
        // 0.1 s.
        Run("key Escape");
        Assert.True(Find("PausePanel").activeSelf);
        Assert.False(Get<AudioSource>("BackgroundMusic").isPlaying);
        string time = TextOf("TimeText");
        Vector2 ball = Find("Ball").transform.position;
        Run("wait 2");
        Assert.Equal(time, TextOf("TimeText"));
        Assert.Equal(ball, (Vector2)Find("Ball").transform.position);
        Run("key Escape", "wait 0.1");
        Assert.False(Find("PausePanel").activeSelf);
        Assert.True(Get<AudioSource>("BackgroundMusic").isPlaying);
        Assert.NotEqual(ball, (Vector2)Find("Ball").transform.position);
    }

    [Theory]
    [InlineData("RestartButton", "game2_gameplay")]
    [InlineData("ExitButton", "game2_mainmenu")]
    public void PausePanelRestartsOrExitsWithTimeRunning(string button, string scene)
    {
        Load();
        Hit("Tower1");
        // Both buttons leave the time scale at 1 for the next scene, and Restart clears the score
        // the hit earned.
        Run("key Escape", "click " + button, "show");
        Assert.Equal(scene, Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
        if (scene == "game2_gameplay") Assert.Equal("0", TextOf("Score1Text"));
    }

    [Fact]
    public void GShowsTheDebugPanelWhoseMainMenuButtonLeavesTheMatch()
    {
        Load();
        // G opens the game-over panel with "Debug Win!" without any building falling.
        Run("key G");
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.Equal("Debug Win!", TextOf("WinnerText"));
        Run("click MainMenuButton", "show");
        Assert.Equal("game2_mainmenu", Engine.SceneName);
    }

    [Fact]
    public void BackgroundMusicPausesResumesAndStops()
    {
        Load();
        AudioSource music = Get<AudioSource>("BackgroundMusic");
        Run("send Gameplay PauseBackgroundMusic");
        Assert.False(music.isPlaying);
        Run("send Gameplay ResumeBackgroundMusic");
        Assert.True(music.isPlaying);
        // Resume after Stop leaves the music silent; only Play starts it again.
        Run("send Gameplay StopBackgroundMusic", "send Gameplay ResumeBackgroundMusic");
        Assert.False(music.isPlaying);
        Run("send Gameplay PlayBackgroundMusic");
        Assert.True(music.isPlaying);
    }
}
