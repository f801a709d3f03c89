/*
 * Drives the game end to end through Player.Execute commands: taps, drags, long presses, waits and
 * show. Everything the stubs print to standard output is captured in a StringWriter, and the tests
 * assert on that text. The constructor redirects Console, kills all HOTween tweens, restarts
 * through Player.Begin, turns sound on, resets the last game index and zeroes MainMenuController's
 * private static fields. It then clears the capture, so a test sees only what its own commands
 * print. The helpers build on each other: Play runs commands and returns the whole capture, Show
 * takes only one show's lines, Shown picks one control's line, and ToMenu and ToLevel reach a
 * screen by tapping fixed points.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's scenes and commands; each test starts at the title with
/// the game's kept state as at a new start.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own writer and runs the
    /// constructor afresh.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        HOTween.Kill();
        Player.Begin();
        Singleton<AudioManager>.Instance.On = true;
        Singleton<GameState>.Instance.lastGameIndex = 0;
        // Static fields outlive a test, so ints go back to 0 and every other field to null.
        foreach (var field in typeof(MainMenuController).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            field.SetValue(null, field.FieldType == typeof(int) ? 0 : null);
        output.GetStringBuilder().Clear();
    }

    /// <summary>Runs the commands and gives all printed so far, with \n line ends.</summary>
    private string Play(params string[] commands)
    {
        foreach (var command in commands) Player.Execute(command);
        // On Windows WriteLine ends lines with \r\n, so the \r is dropped for the tests' \n-only
        // expected strings to match.
        return output.ToString().Replace("\r", "");
    }

    /// <summary>The lines of a show: the visible controls.</summary>
    private string[] Show()
    {
        // Remembers where the capture ends, so only this show's lines are returned.
        int start = output.GetStringBuilder().Length;
        Player.Execute("show");
        return output.ToString().Substring(start).Split('\n');
    }

    /// <summary>The show line of the first visible control of that name, or null.</summary>
    private string Shown(string name)
    {
        // Matching the name plus a space keeps "play" from matching a longer name; null means the
        // control is hidden.
        return Show().FirstOrDefault(line => line.StartsWith(name + " "));
    }

    /// <summary>
    /// The title's start button is at 512, 640; the wait lets the menu scene load.
    /// </summary>
    private void ToMenu() { Play("tap 512 640", "wait 1"); }

    private void ToLevel(string level)
    {
        ToMenu();
        // With lastGameIndex reset to 0, the menu opens centred on mouse, so only laser needs a
        // tap on the item 205 px to the right (717 - 512).
        if (level == "laser") Play("tap 717 384", "wait 1");
        Play("tap 512 650", "wait 0.5");
    }

    /// <summary>Waits until the actor is on the field and gives its centre on screen.</summary>
    private UnityEngine.Vector3 ActorOnField()
    {
        // Checks before the first wait, then every 0.1 s for up to 10 s; the margin keeps a tap at
        // the centre well inside the screen.
        var actor = UnityEngine.Object.FindObjectsOfType<BaseActorController>()[0].actor;
        for (int i = 0; i < 100; i++, Play("wait 0.1"))
        {
            var p = actor.transform.position;
            if (actor.IsVisible && p.x > 150 && p.x < 874 && p.y > 150 && p.y < 620) return p;
        }
        throw new Exception("the actor never came on the field");
    }

    [Fact]
    public void StartButtonOpensTheMainMenu()
    {
        Assert.Contains("scene: mainmenu", Play("tap 512 640"));
    }

    [Fact]
    public void CarouselSelectsBySwipeAndByTapAndLaysItemsOutByDistance()
    {
        ToMenu();
        // A drag of 212 px to the left moves the selection one item right, to laser. Its 200 px
        // sprite sits at 412 (512 - 100), and the neighbours are 205 px away at 207 and 617, each
        // at 0.83 opacity and turned 15 degrees.
        Play("down 512 384", "move 400 384", "move 300 384", "up 300 384", "wait 1");
        Assert.Contains("laser dfSprite 'laserlogo' at (412.0, 100.0, 0.0) size (200.0, 200.0) opacity 1.00 z 5", Shown("laser"));
        Assert.Contains("mouse dfSprite 'mouselogo' at (207.0, 100.0, 0.0) size (200.0, 200.0) opacity 0.83 z 0 rotation (0.0, -15.0, 0.0)", Shown("mouse"));
        Assert.Contains("rate dfSprite 'ratelogo' at (617.0, 100.0, 0.0) size (200.0, 200.0) opacity 0.83 z 4 rotation (0.0, 15.0, 0.0)", Shown("rate"));
        Play("tap 717 384", "wait 1");
        Assert.Contains("at (412.0, 100.0", Shown("rate"));
    }

    [Fact]
    public void SwipePastTheFirstOrLastItemKeepsTheSelection()
    {
        ToMenu();
        // Dragging right from the first entry leaves mouse centred.
        Play("down 512 384", "move 600 384", "move 700 384", "up 700 384", "wait 1");
        Assert.Contains("at (412.0, 100.0", Shown("mouse"));
        // Entry 5 is gmlogoback, the last one (1437 = 412 + 5 × 205 in the test below); leaving
        // for the start scene and coming back opens the menu on it.
        Singleton<GameState>.Instance.lastGameIndex = 5;
        Play("tap 80 50", "tap 512 640", "wait 1", "down 512 384", "move 400 384", "move 300 384", "up 300 384", "wait 1");
        Assert.Contains(Show(), l => l.Contains("'gmlogoback' at (412.0, 100.0"));
    }

    [Fact]
    public void PlayLabelFollowsTheSelectionAndPlayLoadsTheGame()
    {
        ToMenu();
        // 922 is two items right of centre, which is the rate entry; 307 is then one item left of
        // rate, which is laser.
        Play("tap 922 384", "wait 1");
        Assert.Contains("'Rate us!'", Shown("play"));
        Play("tap 307 384", "wait 1");
        Assert.Contains("'Play'", Shown("play"));
        Assert.EndsWith("log: laser\nscene: laser\n", Play("tap 512 650"));
        Assert.Equal(1, Singleton<GameState>.Instance.lastGameIndex);
    }

    [Fact]
    public void PlayOnAnEntryWithNoLevelOpensTheRatingPage()
    {
        ToMenu();
        Assert.EndsWith("url: https://play.google.com/store/apps/details?id=com.valrotia.game.taptapcat\n",
            Play("tap 922 384", "wait 1", "tap 512 650", "wait 1"));
    }

    [Fact]
    public void DisabledGameItemOffersRatingInsteadOfPlay()
    {
        ToMenu();
        UnityEngine.Object.FindObjectsOfType<PlayMenuButton>()[0].disableGameItem = "laser";
        Play("tap 717 384", "wait 1");
        Assert.Contains("'Rate us!'", Shown("play"));
        Assert.DoesNotContain("scene: laser", Play("tap 512 650", "wait 1"));
        Assert.Contains("url: ", output.ToString());
    }

    [Fact]
    public void MenuCentresOnTheLastGamePlayed()
    {
        ToLevel("laser");
        // The unlock slide returns to the menu, and lastGameIndex 1 from playing laser centres
        // laser.
        Assert.Contains("scene: mainmenu", Play("longpress", "down 212 698", "move 600 698", "up 600 698", "wait 1"));
        Assert.Contains("at (412.0, 100.0", Shown("laser"));
    }

    [Fact]
    public void ExtrasLogosFollowTheGamesInTheCarousel()
    {
        ToMenu();
        string shown = string.Join("\n", Show());
        // Each logo is 205 px further right, so cw, sd and gm are entries 3, 4 and 5 counting
        // mouse as 0.
        Assert.Contains("logo dfSprite 'cwlogoback' at (1027.0, 100.0", shown);
        Assert.Contains("logo dfSprite 'sdlogoback' at (1232.0, 100.0", shown);
        Assert.Contains("logo dfSprite 'gmlogoback' at (1437.0, 100.0", shown);
        Assert.Contains("caption dfSprite 'cwlogocaption'", shown);
    }

    [Fact]
    public void SoundOffSilencesEveryClip()
    {
        ToMenu();
        Play("tap 954 50", "wait 0.5");
        Assert.Null(Shown("soundOn"));
        Assert.NotNull(Shown("soundOff"));
        // The whole capture is checked, so any clip played on the menu or in the level would fail
        // the test.
        Assert.Contains("scene: mouse", Play("tap 512 650", "wait 8", "tap 512 400", "wait 1"));
        Assert.DoesNotContain("sound: ", output.ToString());
    }

    [Fact]
    public void AdsAreAskedFromTheThirdTimeTheMenuIsLeftAndAlternate()
    {
        ToMenu();
        // Tapping 80, 50 leaves for the start scene and 512, 640 comes back, so these two round
        // trips leave the menu twice without an ad.
        Play("tap 80 50", "tap 512 640", "tap 80 50", "tap 512 640");
        Assert.DoesNotContain("ad: ", output.ToString());
        // The third exit asks for moregames_3rdparty when the menu comes back, and the fourth asks
        // for advertgame_3rdparty.
        Assert.EndsWith("scene: mainmenu\nlog: OnEnable moregames_3rdparty\nad: moregames_3rdparty\n", Play("tap 80 50", "tap 512 640"));
        Assert.EndsWith("scene: mainmenu\nlog: OnEnable advertgame_3rdparty\nad: advertgame_3rdparty\n", Play("tap 80 50", "tap 512 640"));
    }

    [Fact]
    public void LevelButtonLoadsItsSceneAndNothingWithNoName()
    {
        ToMenu();
        Assert.EndsWith("scene: start\n", Play("tap 80 50"));
        ToMenu();
        UnityEngine.Object.FindObjectsOfType<LevelButton>()[0].LevelName = "";
        // With an empty LevelName the tap loads nothing, so the capture still ends with the
        // earlier menu load.
        Assert.EndsWith("scene: mainmenu\n", Play("tap 80 50", "wait 1"));
    }

    [Fact]
    public void TimedLevelRunsDownTheBarAndReturnsToTheMenu()
    {
        ToLevel("mouse");
        // With ToLevel's 0.5 s, 30 s have passed and the bar reads 0.50. The next two steps check
        // that the menu has not loaded at 59 s but has by 61 s.
        Play("wait 29.5");
        Assert.Contains("progress dfProgressBar '0.50'", Shown("progress"));
        Assert.DoesNotContain("scene: mainmenu", Play("wait 29").Split("scene: mouse")[1]);
        Assert.Contains("scene: mainmenu", Play("wait 2").Split("scene: mouse")[1]);
    }

    [Fact]
    public void UnlockStripShowsOnLongPressAndASlideEndsTheLevel()
    {
        ToLevel("mouse");
        Assert.Null(Shown("unlock"));
        Play("longpress");
        Assert.NotNull(Shown("unlock"));
        // The highlight runs along the arrows, one at a time.
        var lit = Enumerable.Range(0, 40).Select(i =>
        {
            Play("wait 0.1");
            return Show().Where(l => l.Contains("'arrow_active'")).ToList();
        }).ToList();
        Assert.All(lit, l => Assert.True(l.Count <= 1));
        // Over 4 s of samples, the highlight lands only on the odd items.
        Assert.Equal(new[] { "item1", "item3", "item5", "item7" }, lit.SelectMany(l => l).Select(l => l.Split(' ')[0]).Distinct().OrderBy(n => n));
        // A drag of 188 px from 212 to 400 gives the arrow opacity 0.36; reaching 600 ends the
        // level.
        Play("down 212 698", "move 400 698");
        Assert.Contains("opacity 0.36", Shown("sliderArrow"));
        Assert.Contains("scene: mainmenu", Play("move 600 698", "up 600 698"));
    }

    [Fact]
    public void PressTooNearTheRightEndStartsNoSlide()
    {
        ToLevel("mouse");
        Play("longpress", "down 812 698", "move 905 698");
        Assert.EndsWith("log: Slide failed!!!\n", Play("up 905 698"));
    }

    [Fact]
    public void UnlockStripFadesAndHidesAfterSixSecondsWhateverLongPressesCome()
    {
        ToLevel("mouse");
        // 4.5 s is 0.75 of the 6 s. The second long press does not restart the time, so at 4.5 +
        // 1.6 = 6.1 s the strip is gone.
        Play("longpress", "wait 4.5");
        // Half opaque over 0.75 of the time gone, the long press's frame included.
        Assert.Contains("opacity 0.66", Shown("unlock"));
        Play("longpress", "wait 1.6");
        Assert.Null(Shown("unlock"));
    }

    [Fact]
    public void MouseRunsInFromOutsideTheFrame()
    {
        ToMenu();
        Play("tap 512 650", "wait 0.03");
        var p = UnityEngine.Object.FindObjectsOfType<MouseController>()[0].actor.RelativePosition;
        // After 0.03 s the actor is still outside the 80–944 by 120–640 frame.
        Assert.True(p.x < 80 || p.x > 944 || p.y < 120 || p.y > 640, p.ToString());
    }

    [Theory]
    [InlineData("mouse")]
    [InlineData("laser")]
    public void TapOnTheActorCatchesItAndScores(string level)
    {
        ToLevel(level);
        var p = ActorOnField();
        Assert.Contains("sound: appear", output.ToString());
        Assert.Contains("sound: catch", Play($"tap {p.x} {p.y}", "wait 1"));
        Assert.Contains("'1'", Shown("score"));
        // Split gives one more piece than the number of matches, so a larger count means the actor
        // appeared again after the catch.
        int runs = output.ToString().Split("sound: appear").Length;
        Assert.True(Play("wait 5").Split("sound: appear").Length > runs);
    }

    [Theory]
    [InlineData("mouse")]
    [InlineData("laser")]
    public void MissedTapPlaysTheMissAnimationThatRemovesItself(string level)
    {
        ToLevel(level);
        var p = ActorOnField();
        float x = p.x < 512 ? 900 : 120;
        Play($"tap {x} 400");
        // The panel's corner is 50 px up and to the left of the tap: for a tap at 900, 400 it is
        // at 850, 350.
        Assert.Contains($"miss dfPanel '' at ({x - 50:F1}, 350.0", string.Join("\n", Show()));
        Assert.Contains("sound: miss", Play("wait 1"));
        // After the animation's second, exactly one line starts with "miss ".
        Assert.Single(Show(), l => l.StartsWith("miss "));
    }
}
