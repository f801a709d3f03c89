// The start: a console host that does the engine's part. It builds each scene in code from the
// project's classes, runs frames of 1/30 s and reads touches, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Engine time moved on by each frame; wait turns seconds into a count of these frames.
    /// </summary>
    private const float FrameTime = 1 / 30f;

    public static void Main()
    {
        // The start scene is loaded before any line is read, and the loop ends when input ends and
        // ReadLine gives null.
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>Loads the start scene.</summary>
    public static void Begin()
    {
        // Makes float.Parse and the F2 formats in Show use a dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.sceneBuilder = Build;
        Application.LoadLevel("start");
        Application.Frame(FrameTime);
    }

    /// <summary>Runs one command: down, move, up or tap X Y, longpress, wait SECONDS, show.</summary>
    public static void Execute(string line)
    {
        // Splitting drops empty pieces, so extra spaces do no harm and a blank line leaves no
        // words and does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The point needs both X and Y; with fewer words it is (0, 0), so "tap 10" taps the
        // corner. A coordinate that is not a number makes float.Parse throw.
        var point = words.Length > 2 ? new Vector2(float.Parse(words[1]), float.Parse(words[2])) : Vector2.zero;
        switch (words[0])
        {
            case "down": dfInputManager.Press(point); break;
            case "move": dfInputManager.Move(point); break;
            case "up": dfInputManager.Release(point); break;
            case "tap":
                dfInputManager.Press(point);
                Application.Frame(FrameTime);
                dfInputManager.Release(point);
                break;
            case "longpress":
                // Coordinates play no part: every GameObject gets OnLongPress with a new gesture.
                foreach (var g in UnityEngine.Object.FindObjectsOfType<GameObject>())
                    g.SendMessage("OnLongPress", new LongPressGesture());
                break;
            case "wait":
                // The loop runs round(seconds / FrameTime) - 1 times and the last frame comes
                // after the switch, so wait 2 gives 59 + 1 = 60 frames, and wait 0 still gives
                // one.
                for (int i = (int)Math.Round(float.Parse(words[1]) / FrameTime); i > 1; i--) Application.Frame(FrameTime);
                break;
            case "show":
                // Starts from the controls with no parent and returns before the frame, so looking
                // does not move time.
                Show(UnityEngine.Object.FindObjectsOfType<dfControl>().Where(c => !c.Parent));
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Application.Frame(FrameTime);
    }

    /// <summary>A line per visible control, children after their parent.</summary>
    private static void Show(IEnumerable<dfControl> controls)
    {
        // Controls are listed by ZOrder, depth first, each after its parent; a hidden control is
        // skipped with all its children, since the recursion is inside the loop.
        foreach (var c in controls.OrderBy(c => c.ZOrder).Where(c => c.IsVisible))
        {
            // A sprite shows its sprite name, a label or button its text, a progress bar its value
            // to two places, and other controls nothing.
            string text = c is dfSprite s ? s.SpriteName : c is dfLabel l ? l.Text : c is dfButton b ? b.Text
                : c is dfProgressBar p ? p.Value.ToString("F2") : "";
            Console.WriteLine("{0} {1} '{2}' at {3} size {4} opacity {5:F2} z {6} rotation {7}",
                c.name, c.GetType().Name, text, c.RelativePosition, c.Size, c.Opacity, c.ZOrder, c.transform.eulerAngles);
            Show(c.Controls);
        }
    }

    private static void Build(string scene)
    {
        // A name other than the four known ones prints only this line and builds nothing.
        Console.WriteLine("scene: " + scene);
        if (scene == "start")
        {
            var start = new GameObject("start").AddComponent<StartPoint>();
            // Add takes name, parent, left, top, width and height; the title spans 312 to 712,
            // centred on 512 of the 1024-wide screen.
            start.titleLabel = Add<dfLabel>("title", null, 312, 200, 400, 100);
            start.titleLabel.Text = "Catch the mouse";
            start.startBtn = Add<dfButton>("startBtn", null, 412, 600, 200, 80);
            start.startBtn.Text = "Start";
        }
        else if (scene == "mainmenu") BuildMenu();
        else if (scene == "mouse" || scene == "laser") BuildLevel(scene == "mouse");
    }

    private static void BuildMenu()
    {
        var panel = Add<dfPanel>("gallery", null, 0, 184, 1024, 400);
        var gallery = panel.gameObject.AddComponent<MenuGallery>();
        // Three logos, all at the panel's corner; the empty level name makes a control named rate
        // with sprite ratelogo.
        foreach (var level in new[] { "mouse", "laser", "" })
        {
            var logo = Add<dfSprite>(level == "" ? "rate" : level, panel, 0, 0, 200, 200);
            logo.SpriteName = logo.name + "logo";
            logo.gameObject.AddComponent<LogoItem>().levelName = level;
        }
        var logos = new GameObject("logos").AddComponent<LogoGallery>();
        logos.gallery = panel;
        logos.logoPattern = Add<dfSprite>("logo", null, -400, 0, 200, 200);
        Add<dfSprite>("caption", logos.logoPattern, 0, 150, 200, 50);

        var play = Add<dfButton>("play", null, 412, 620, 200, 60);
        play.Text = "Play";
        play.gameObject.AddComponent<PlayMenuButton>().galleryController = gallery;

        var sound = new GameObject("sound").AddComponent<SoundButtonController>();
        sound.onBtn = Add<dfButton>("soundOn", null, 904, 20, 100, 60);
        sound.onBtn.Text = "Sound on";
        sound.offBtn = Add<dfButton>("soundOff", null, 904, 20, 100, 60);
        sound.offBtn.Text = "Sound off";

        new GameObject("menu").AddComponent<MainMenuController>();
        var back = Add<dfButton>("back", null, 20, 20, 120, 60);
        back.Text = "Back";
        back.gameObject.AddComponent<LevelButton>().LevelName = "start";
    }

    private static void BuildLevel(bool mouse)
    {
        var field = Add<dfPanel>("field", null, 0, 0, 1024, 768);
        // A full-screen field; the level controller sits on the field panel's own object, and its
        // class follows the level.
        LevelController level = mouse ? field.gameObject.AddComponent<MouseLevelController>() : field.gameObject.AddComponent<LaserLevelController>();
        // The miss pattern lies at x -300, off screen; its tap sprites start hidden.
        level.missPattern = Add<dfPanel>("miss", null, -300, 0, 100, 100);
        var tap0 = Add<dfSprite>("tap0", level.missPattern, 0, 0, 100, 100);
        tap0.SpriteName = "tap";
        tap0.IsVisible = false;
        if (mouse)
        {
            var miss = level.missPattern.gameObject.AddComponent<TapMouseAnimation>();
            miss.tap0 = tap0;
            miss.missSound0 = Clip("miss0");
            miss.missSound1 = Clip("miss1");
        }
        else
        {
            var miss = level.missPattern.gameObject.AddComponent<TapAnimation>();
            miss.tap0 = tap0;
            miss.tap1 = Add<dfSprite>("tap1", level.missPattern, 0, 0, 100, 100);
            miss.tap1.SpriteName = "tap";
            miss.tap1.IsVisible = false;
            miss.missSound0 = Clip("miss0");
            miss.missSound1 = Clip("miss1");
        }

        var actor = Add<dfPanel>("actor", field, 0, 0, 80, 80);
        // The pivot is set after Add has placed the actor, and changing it keeps the top-left
        // corner, so RelativePosition stays (0, 0).
        actor.Pivot = dfPivotPoint.MiddleCenter;
        BaseActorController controller = mouse ? actor.gameObject.AddComponent<MouseController>() : actor.gameObject.AddComponent<LaserController>();
        controller.actor = actor;
        controller.actorSprite = Add<dfSprite>(mouse ? "mouse" : "dot", actor, 0, 0, 80, 80);
        controller.actorSprite.SpriteName = controller.actorSprite.name;
        controller.appearSound = Clip("appear");
        controller.dissapearSound = Clip("disappear");
        controller.catchSound = Clip("catch");

        var hud = new GameObject("hud").AddComponent<ControllLayerController>();
        controller.controllLayer = hud;
        hud.scoreLbl = Add<dfLabel>("score", null, 20, 10, 100, 40);
        hud.levelProgress = Add<dfProgressBar>("progress", null, 312, 20, 400, 20);
        var strip = Add<dfPanel>("unlock", null, 112, 648, 800, 100);
        hud.unlockslider = strip.gameObject.AddComponent<UnlockSlider>();
        Add<dfSprite>("background", strip, 0, 0, 800, 100).SpriteName = "strip";
        // Arrows at 100, 250, 400 and 550 with dots between them.
        for (int i = 1; i <= 7; i++)
        {
            var item = Add<dfSprite>("item" + i, strip, 25 + i * 75, 25, 50, 50);
            item.SpriteName = i % 2 == 1 ? UnlockItemAnimation.ArrowNormal : "dot";
            if (i % 2 == 1) item.gameObject.AddComponent<UnlockItemAnimation>();
        }
        // Added after the background and seven items, the slider gets ZOrder 8, the highest in the
        // strip, so a press on it hits the slider rather than the items under it.
        var slider = Add<dfScrollbar>("slider", strip, 0, 0, 800, 100);
        var arrow = Add<dfSprite>("sliderArrow", slider, 0, 25, 50, 50);
        arrow.SpriteName = "slide_arrow";
        arrow.gameObject.AddComponent<ArrowAnimation>().scrollBar = slider;
    }

    private static T Add<T>(string name, dfControl parent, float x, float y, float width, float height) where T : dfControl, new()
    {
        // Size is set before parenting and the position after: AddControl measures
        // RelativePosition from the parent's top-left corner, so x and y land inside the parent;
        // with no parent they are screen coordinates.
        var control = new GameObject(name).AddComponent<T>();
        control.Size = new Vector2(width, height);
        if (parent) parent.AddControl(control);
        control.RelativePosition = new Vector3(x, y);
        return control;
    }

    private static AudioClip Clip(string name)
    {
        // Only a name, no sound data.
        return new AudioClip { name = name };
    }
}
