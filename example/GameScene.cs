/*
 * Builds the game's whole scene in code, then drives it one frame at a time from text commands.
 * Build creates the manager components, the hidden AR element objects, an inactive prefab subtree
 * and a canvas of four screens whose buttons call into UIController, ScreenFX and GameManager. It
 * fills each component's private serialized fields by reflection after the component is added. Run
 * turns a command into a button tap, a frame of touch or key input, a bounce report, a wait of
 * whole frames or a printout of the active objects. Build must run first, because Show reads Mixer
 * and the static properties stay null until Build sets them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the game's scene in code, sets the serialized fields as the engine
/// would load them, runs frames of game time and takes a user's commands.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Every frame advances game time by this many seconds, and Wait turns seconds into whole
    /// frames of it, so 1 second is 30 frames.
    /// </summary>
    public const float FrameStep = 1f / 30f;
    public const string LinkAddress = "https://example.com/ball";

    /// <summary>
    /// These are set by Build and stay null until it runs; they give other code the objects Build
    /// made.
    /// </summary>
    public static AudioSource Audio { get; private set; }
    public static AudioMixer Mixer { get; private set; }
    public static RectTransform SongList { get; private set; }

    /// <summary>
    /// Drops any scene there was, builds the game's scene and runs its first frame.
    /// </summary>
    public static void Build()
    {
        EngineLoop.Reset();
        var camera = new GameObject("Main Camera");

        var managers = new GameObject("Managers");
        // AddComponent wakes each script at once, so its Awake runs before the Set calls below and
        // sees its serialized fields still at their defaults.
        GameManager game = managers.AddComponent<GameManager>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        Audio = managers.AddComponent<AudioSource>();
        // FindSnapshot creates a snapshot the first time a name is asked for and returns that same
        // object afterwards, so Show can later report which of Normal or LowPass is in force.
        Mixer = new AudioMixer { name = "Mixer" };
        Set(audio, "audioSource", Audio);
        Set(audio, "normalSnap", Mixer.FindSnapshot("Normal"));
        Set(audio, "lowpassSnap", Mixer.FindSnapshot("LowPass"));
        Set(managers.AddComponent<FXManager>(), "cameraObject", camera);
        managers.AddComponent<SongLoader>();
        managers.AddComponent<SDKStart>();

        var ar = new GameObject("AR");
        ARController arController = ar.AddComponent<ARController>();
        // Hidden parents each object and switches it off, so Elements and its four children start
        // hidden until ARController turns them on.
        GameObject elements = Hidden("Elements", ar);
        Set(arController, "elementsRoot", elements);
        Set(arController, "water", Hidden("WaterElement", elements));
        Set(arController, "fire", Hidden("FireElement", elements));
        Set(arController, "waterBounce", Hidden("WaterBounce", elements));
        Set(arController, "fireBounce", Hidden("FireBounce", elements));

        // Prefabs stay outside the scene: under an inactive object nothing runs or shows them.
        GameObject prefabs = Ui("Prefabs", null);
        prefabs.SetActive(false);
        GameObject row = Ui("SongRow", prefabs);
        Image background = row.AddComponent<Image>();
        PickSongUI rowSong = row.AddComponent<PickSongUI>();
        Set(rowSong, "songTitleText", Ui("Title", row).AddComponent<Text>());
        GameObject check = Ui("Check", row);
        check.AddComponent<Image>();
        Set(rowSong, "checkImage", check);
        Set(rowSong, "backgroundImage", background);
        row.AddComponent<Button>().onClick.AddListener(rowSong.OnClick_Song);
        GameObject icon = Ui("FxIcon", prefabs);
        TimelineFxUI iconFx = icon.AddComponent<TimelineFxUI>();
        Set(iconFx, "iconFxImage", icon.AddComponent<Image>());
        Set(iconFx, "buttonFx", icon.AddComponent<Button>());

        GameObject canvas = Ui("Canvas", null);
        UIController ui = canvas.AddComponent<UIController>();
        GameObject menu = Ui("Menu", canvas);
        // Screen numbers are indices into the screens list set below: 0 is the menu, 1 song
        // select, 2 FX and 3 play.
        Button(menu, "Start", () => ui.OnClick_GoScreen(1));
        Button(menu, "Link", () => ui.OnClick_Link(LinkAddress));

        GameObject select = Ui("SongSelect", canvas);
        // The cast holds because Ui adds a RectTransform, which takes the place of the plain
        // Transform the object was created with.
        SongList = (RectTransform)Ui("Songs", select).transform;
        Button next = Button(select, "Next", ui.OnClick_Next);
        Button(select, "Back", () => ui.OnClick_GoScreen(0));

        GameObject fx = Ui("FX", canvas);
        ScreenFX screenFx = fx.AddComponent<ScreenFX>();
        Set(screenFx, "timelineCamRt", Ui("CamTimeline", fx).transform);
        Set(screenFx, "timelineElemRt", Ui("ElementTimeline", fx).transform);
        Set(screenFx, "fxPrefab", iconFx);
        string[] effectNames = { "Vignette", "Color", "Grain", "Earth", "Water", "Fire" };
        int[] effects = { 1, 2, 3, 5, 6, 7 };
        for (int i = 0; i < effects.Length; i++)
        {
            // Copying into a local gives each lambda its own value. If the lambdas captured i,
            // every button would see i at 6 after the loop, and effects[6] is past the end.
            int effect = effects[i];
            Button(fx, effectNames[i], () => screenFx.OnClick_FX(effect));
        }
        Button(fx, "ClearCam", screenFx.OnClick_ClearAllCam);
        Button(fx, "ClearElements", screenFx.OnClick_ClearAllElements);
        Set(screenFx, "playButton", Button(fx, "Play", () => ui.OnClick_GoScreen(3)));
        Button(fx, "Back", () => ui.OnClick_GoScreen(1));

        GameObject play = Ui("Play", canvas);
        Button go = Button(play, "Go", ui.OnClick_StartSong);
        // Back gets two listeners, added in this order: the game is reset first, then screen 2 is
        // shown.
        Button back = Button(play, "Back", game.ResetGame);
        back.onClick.AddListener(() => ui.OnClick_GoScreen(2));
        Text countdown = Ui("Countdown", play).AddComponent<Text>();

        Set(ui, "contentSongsList", SongList);
        Set(ui, "songListPrefab", rowSong);
        Set(ui, "nextButton", next);
        Set(ui, "screens", new List<GameObject> { menu, select, fx, play });
        Set(ui, "countdownText", countdown);
        Set(ui, "toHideOnPlay", go.gameObject);
        Set(ui, "backButton", back.gameObject);

        EngineLoop.Step(FrameStep);
    }

    /// <summary>
    /// One command: tap LABEL, touch, key B, bounce, wait SECONDS or show.
    /// </summary>
    public static void Run(string command)
    {
        // Only the first word is split off, so for "tap Clear Cam" the argument is "Clear Cam". A
        // blank line trims to an empty word and falls into the empty case.
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                Tap(argument);
                break;
            case "touch":
                // The input is set only for the coming frame, so one frame runs here to let the
                // scripts read it.
                Input.BeginTouch();
                Wait(FrameStep);
                break;
            case "key":
                // The argument must be a KeyCode name, matched with case; any other text makes
                // Enum.Parse throw.
                Input.PressKey(Enum.Parse<KeyCode>(argument));
                Wait(FrameStep);
                break;
            case "bounce":
                Singleton<WRLDSBallPlugin>.Instance.ReportBounce(1, 1f);
                break;
            case "wait":
                // The invariant culture makes 0.5 parse the same whatever the machine's locale.
                Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames: 1 second gives 30 frames; 0.02 seconds gives 0.6,
        // rounded to 1 frame; 0.01 seconds gives 0.3, rounded to 0, so no frame runs. Zero or
        // negative seconds also run no frame.
        for (int frames = (int)Math.Round(seconds / FrameStep); frames > 0; frames--)
            EngineLoop.Step(FrameStep);
    }

    /// <summary>
    /// Clicks the active button whose object name or label text is label, as a finger would, and runs
    /// the frame of the click.
    /// </summary>
    public static void Tap(string label)
    {
        // A button matches by its own object name or by the text of a Text on one of its direct
        // children; deeper labels are not checked. A child with no Text gives null, which never
        // equals the label. The first match wins, so for a repeated name such as Back, made on
        // three screens, the button clicked is whichever one FindObjectsOfType returns first.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == label
            || b.transform.Cast<Transform>().Any(child => child.gameObject.GetComponent<Text>()?.text == label));
        if (button == null)
            Console.WriteLine("No button " + label + " on the screen");
        else
            button.Click();
        // A frame runs even when no button was found.
        Wait(FrameStep);
    }

    /// <summary>
    /// The active objects as the screen shows them, a line each, then the mixer's snapshot.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            Describe(root, "", screen);
        // A null snapshot tests false, so "none" is printed until some snapshot has been put in
        // force.
        screen.AppendLine("mixer: " + (Mixer.snapshotInForce ? Mixer.snapshotInForce.name : "none"));
        return screen.ToString();
    }

    static void Describe(Transform transform, string indent, StringBuilder screen)
    {
        // This checks the object's own flag, but returning here also skips its whole subtree, so
        // children of an inactive object are left out just as the screen would leave them out.
        if (!transform.gameObject.activeSelf)
            return;
        screen.Append(indent).Append(transform.gameObject.name);
        foreach (Component component in transform.gameObject.GetComponents<Component>())
            screen.Append(Detail(component));
        screen.AppendLine();
        foreach (Transform child in transform)
            Describe(child, indent + "  ", screen);
    }

    static string Detail(Component component)
    {
        return component switch
        {
            Text label => " \"" + label.text + "\"",
            Button button => button.interactable ? " [enabled]" : " [disabled]",
            Image image => " [" + (image.sprite ? image.sprite.name : "no sprite") + " " + image.color + "]",
            AudioSource source => FormattableString.Invariant($" [clip {(source.clip ? source.clip.name : "none")}, volume {source.volume:0.00}, {(source.isPlaying ? "playing" : "stopped")}]"),
            PostProcessVolume volume => FormattableString.Invariant($" [{volume.profile.settings[0].GetType().Name} weight {volume.weight:0.00}]"),
            _ => "",
        };
    }

    static GameObject Ui(string name, GameObject parent)
    {
        var ui = new GameObject(name);
        // Adding the RectTransform replaces the Transform the constructor made. A null parent
        // leaves the object at the root.
        ui.AddComponent<RectTransform>().SetParent(parent ? parent.transform : null);
        return ui;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        var hidden = new GameObject(name);
        hidden.transform.SetParent(parent.transform);
        // The flag is cleared after parenting and is the object's own, so it stays hidden even
        // when its parent is shown.
        hidden.SetActive(false);
        return hidden;
    }

    static Button Button(GameObject screen, string name, UnityAction onClick)
    {
        Button button = Ui(name, screen).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets a serialized field as the engine does when it loads the scene.
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are found, as [SerializeField] ones are. A misspelt or
        // public field name gives null, and SetValue then throws; a value of the wrong type throws
        // too.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
