/*
 * Drives the menu scenes through the host's typed commands and checks the resulting scene, game
 * mode, music, quit request and button scale, each test starting from SceneTest's launch state.
 */
using UnityEngine;
using Xunit;

/// <summary>The match's menus and the scene button.</summary>
public class MenuTests : SceneTest
{
    [Fact]
    public void StartOpensModeSelect()
    {
        Run("load game2_mainmenu", "click StartButton", "show");
        Assert.Equal("game2_mode", Engine.SceneName);
    }

    [Theory]
    [InlineData("CoopButton", GameMode.PlayerVsPlayer)]
    [InlineData("VsAiButton", GameMode.PlayerVsComputer)]
    public void ModeButtonSetsModeAndOpensMatch(string button, GameMode mode)
    {
        // Starts from the opposite mode, so the final assertion proves the button set the mode:
        // for CoopButton it starts as PlayerVsComputer.
        GameModeManager.gameMode = mode == GameMode.PlayerVsPlayer ? GameMode.PlayerVsComputer : GameMode.PlayerVsPlayer;
        Run("load game2_mode", "click " + button, "show");
        Assert.Equal("game2_gameplay", Engine.SceneName);
        Assert.Equal(mode, GameModeManager.gameMode);
    }

    [Fact]
    public void ExitStopsMenuMusicThenQuits()
    {
        Run("load game2_mainmenu");
        AudioSource music = Get<AudioSource>("Music");
        Assert.True(music.isPlaying);
        Run("click ExitButton");
        Assert.False(music.isPlaying);
        // The quit is deferred: just after the click the music has stopped but no quit is
        // requested until 0.1 s passes.
        Assert.False(Engine.QuitRequested);
        Run("wait 0.1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void IconGrowsOnHoverAndShrinksBack()
    {
        Run("load game2_mainmenu", "hover StartButton");
        Assert.Equal(1.2f, Find("StartButton").transform.localScale.x, 3);
        // A second hover and leave must still end at scale 1, not drift.
        Run("leave StartButton", "hover StartButton", "leave StartButton");
        Assert.Equal(1f, Find("StartButton").transform.localScale.x, 3);
    }

    [Fact]
    public void SceneButtonLoadsItsScene()
    {
        Run("load profiles", "click BackButton", "show");
        Assert.Equal("game2_mainmenu", Engine.SceneName);
    }
}
