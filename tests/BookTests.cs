/*
 * Each test loads a scene with Run, drives it with clicks, keys, swipes and waits, then reads
 * objects by name through Find, Get and TextOf. Page gathers the title and both page numbers into
 * one tuple so a single assertion checks a whole spread. The Escape test presses and releases in
 * separate one-frame steps, reading the static Engine.QuitRequested after each so the frame that
 * asks to quit can be told apart.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The books, the profile slides, the dropdown sample and quitting.</summary>
public class BookTests : SceneTest
{
    /// <summary>
    /// The tuple order is NamaText, PageText2, PageText, so on Halaman 1 PageText2 holds " 1" and
    /// PageText " 2", each with a leading space.
    /// </summary>
    private static (string, string, string) Page() => (TextOf("NamaText"), TextOf("PageText2"), TextOf("PageText"));

    [Fact]
    public void CoverTapOpensTheBookAndATapOnTheOpenBookClosesIt()
    {
        Run("load book", "click Book");
        // The effect object shows at once, before the 1.2 s the open book takes to appear.
        Assert.True(Find("Efek").activeSelf);
        Run("wait 1.2");
        Assert.True(Find("BookObject").activeSelf);
        Assert.False(Find("Book").activeSelf);
        Run("click BookObject", "wait 1.2");
        Assert.True(Find("Book").activeSelf);
        Assert.False(Find("BookObject").activeSelf);
        Assert.False(Find("Efek").activeSelf);
    }

    [Fact]
    public void KeysAndSwipesOpenTurnAndCloseThenTheEndSlideFadesIn()
    {
        // Each forward turn raises the title by one and the page numbers by two, so Halaman n
        // shows 2n-1 and 2n; a left swipe of 100 turns forward like N, and B turns back.
        Run("load book_pages", "key O", "wait 1.2");
        Assert.Equal(("Halaman 1", " 1", " 2"), Page());
        Run("key N", "wait 0.5");
        Assert.Equal(("Halaman 2", " 3", " 4"), Page());
        Run("swipe -100 0", "wait 0.5");
        Assert.Equal(("Halaman 3", " 5", " 6"), Page());
        Run("key B", "wait 0.5");
        Assert.Equal(("Halaman 2", " 3", " 4"), Page());
        // Closing hides the pages and shows Endslide almost transparent, with alpha under 0.1; by
        // 2.8 s after closing it is fully opaque.
        Run("key C", "wait 1.2");
        Assert.False(Find("NamaText").activeSelf);
        Assert.True(Find("Endslide").activeSelf);
        Assert.True(Get<CanvasGroup>("Endslide").alpha < 0.1f);
        Run("wait 1.6");
        Assert.Equal(1f, Get<CanvasGroup>("Endslide").alpha);
    }

    [Fact]
    public void ShortSwipesAreIgnoredAndSwipingPastTheLastPageClosesTheBook()
    {
        // A 50-unit left swipe leaves the book shut, while a 51-unit downward swipe opens it at
        // Halaman 1.
        Run("load book_pages", "swipe -50 0", "wait 1.2");
        Assert.False(Find("NamaText").activeSelf);
        Run("swipe 0 -51", "wait 1.2");
        Assert.Equal("Halaman 1", TextOf("NamaText"));
        // From Halaman 1 two swipes reach Halaman 3, and the third swipe closes the book instead
        // of turning, so Halaman 3 is the last spread.
        Run("swipe -100 0", "wait 0.5", "swipe -100 0", "wait 0.5", "swipe -100 0", "wait 1.3");
        Assert.False(Find("NamaText").activeSelf);
        Assert.True(Find("Endslide").activeSelf);
    }

    [Fact]
    public void ClosingCancelsAPendingOpenOrTurnAndReopeningCancelsTheEndSlide()
    {
        // Closing 0.2 s into the 1.2 s opening keeps the book shut even after the opening would
        // have finished.
        Run("load book_pages", "key O", "wait 0.2", "key C", "wait 1.5");
        Assert.False(Find("NamaText").activeSelf);
        Run("load book_pages", "key O", "wait 1.2", "key N", "key C", "wait 0.6");
        Assert.False(Find("NamaText").activeSelf);
        // Reopening starts again from Halaman 1, and the end slide queued by the earlier close
        // never shows.
        Run("key O", "wait 1.2", "key N", "wait 0.5");
        Assert.Equal(("Halaman 2", " 3", " 4"), Page());
        Run("wait 2");
        Assert.False(Find("Endslide").activeSelf);
    }

    [Fact]
    public void EndSlideShowsOnCall()
    {
        Run("load book_pages");
        Assert.False(Find("Endslide").activeSelf);
        Run("send Endslide showEndslide");
        Assert.True(Find("Endslide").activeSelf);
    }

    [Fact]
    public void ProfilesStepWithButtonsAndArrowsAndWrapAtBothEnds()
    {
        Run("load profiles");
        var seen = new List<string> { TextOf("NamaText") };
        // Trace from Profil 1: Prev wraps to 3, Next wraps to 1, three right arrows give 2, 3 and
        // 1, and a left arrow wraps to 3.
        foreach (string step in new[] { "click PrevButton", "click NextButton", "key RightArrow", "key RightArrow", "key RightArrow", "key LeftArrow" })
        {
            Run(step);
            seen.Add(TextOf("NamaText"));
        }
        Assert.Equal(new[] { "Profil 1", "Profil 3", "Profil 1", "Profil 2", "Profil 3", "Profil 1", "Profil 3" }, seen);
        Assert.Equal(("NIM 003", "3 / 3"), (TextOf("NimText"), TextOf("HalamanText")));
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrAnError()
    {
        // With nothing chosen the click writes the error; choosing 2 and 1 gives the joined "2 -
        // 1".
        Run("load dropdown", "click Button");
        Assert.Equal("Error: Please make a selection", Get<TextMeshProUGUI>("ResultText").text);
        Run("select Dropdown1 2", "select Dropdown2 1", "click Button");
        Assert.Equal("Selected values:\n2 - 1", Get<TextMeshProUGUI>("ResultText").text);
    }

    [Theory]
    [InlineData("book_pages", false)]
    [InlineData("game3_gameplay", true)]
    public void EscapeQuitsOnReleaseOrOnPress(string scene, bool onPress)
    {
        // book_pages quits only once Escape is released, game3_gameplay already on the press; both
        // have asked by the second frame.
        Run("load " + scene);
        Input.Press("Escape");
        Commands.Frames(1);
        Assert.Equal(onPress, Engine.QuitRequested);
        Input.Release("Escape");
        Commands.Frames(1);
        Assert.True(Engine.QuitRequested);
    }
}
