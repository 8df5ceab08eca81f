/*
 * These tests drive the example scene the way a user would. They tap buttons, let frames pass and
 * send input commands through GameScene, then check the results: which objects the scene finds,
 * button states, the audio source, the mixer snapshot, the post-process volumes and console
 * output. A set of helpers wraps the common lookups, and Pick and PlayAndWait replay the usual
 * paths through the menus. Effect volumes are found with FindObjectsOfType, so only volumes on
 * active objects count.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// The jobs, through the example's scene as a user drives it.
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each Fact, so every test starts from a freshly built scene.
    /// </summary>
    public JobTests()
    {
        GameScene.Build();
    }

    static bool Shown(string name)
    {
        // The == here uses Object's operator, so a destroyed object counts as not shown, as does a
        // missing one.
        return GameObject.Find(name) != null;
    }

    static Button Button(string name)
    {
        // If no object of that name is found, the GetComponent call throws instead of returning
        // null.
        return GameObject.Find(name).GetComponent<Button>();
    }

    static Transform Row(string title)
    {
        // Each row is a child of SongList whose first child carries the title Text. If no row
        // matches, First throws.
        return GameScene.SongList.Cast<Transform>().First(row => row.GetChild(0).gameObject.GetComponent<Text>().text == title);
    }

    static PostProcessVolume[] Volumes<T>() where T : PostProcessEffectSettings
    {
        // Volumes are told apart by the type of the first settings entry in their profile, so a
        // Vignette volume and a ColorGrading volume land in different sets.
        return UnityEngine.Object.FindObjectsOfType<PostProcessVolume>().Where(v => v.profile.settings[0] is T).ToArray();
    }

    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is restored in finally, so a failing action doesn't leave later tests
            // writing into this buffer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// This goes Menu, song list, song row, then Next to the FX screen. Each effect name taps the
    /// button that adds that effect to its timeline.
    /// </summary>
    static void Pick(string title, params string[] effects)
    {
        GameScene.Tap("Start");
        GameScene.Tap(title);
        GameScene.Tap("Next");
        foreach (string effect in effects)
            GameScene.Tap(effect);
    }

    static void PlayAndWait(float seconds)
    {
        GameScene.Tap("Play");
        GameScene.Tap("Go");
        GameScene.Wait(seconds);
    }

    [Fact]
    public void StartShowsTheMenuAndListsTheSongs()
    {
        Assert.True(Shown("Menu"));
        Assert.False(Shown("SongSelect") || Shown("FX") || Shown("Play"));

        GameScene.Tap("Start");
        // The rows must match the loader's song list in both titles and order.
        Assert.Equal(SongLoader.Instance.GetSongsList().Select(s => s.title), GameScene.SongList.Cast<Transform>().Select(row => row.GetChild(0).gameObject.GetComponent<Text>().text));
        // Next stays disabled until a row is picked.
        Assert.False(Button("Next").interactable);
    }

    [Fact]
    public void ScreensChangeAndStopThePreview()
    {
        GameScene.Tap("Start");
        Assert.True(Shown("SongSelect"));
        Assert.False(Shown("Menu"));

        GameScene.Tap("Tides");
        Assert.True(GameScene.Audio.isPlaying);
        GameScene.Tap("Back");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("SongSelect") || GameScene.Audio.isPlaying);
    }

    [Fact]
    public void APreviewPlaysForTheRowPicked()
    {
        GameScene.Tap("Start");
        GameScene.Tap("Sunrise");
        GameScene.Tap("Tides");

        Assert.True(Row("Tides").GetChild(1).gameObject.activeSelf);
        Assert.Equal(Color.white, Row("Tides").gameObject.GetComponent<Image>().color);
        Assert.False(Row("Sunrise").GetChild(1).gameObject.activeSelf);
        Assert.Equal(Color.grey, Row("Sunrise").gameObject.GetComponent<Image>().color);
        Assert.True(Button("Next").interactable);
        Assert.Equal("tides", GameScene.Audio.clip.name);
        // The picked row's preview starts eight seconds into the clip at about half volume. Within
        // a second the volume rises above 0.9, and ten seconds after the pick the preview has
        // stopped.
        Assert.Equal(8f, GameScene.Audio.time);
        Assert.InRange(GameScene.Audio.volume, 0.5f, 0.55f);

        GameScene.Wait(1f);
        Assert.True(GameScene.Audio.volume > 0.9f);
        GameScene.Wait(9f);
        Assert.False(GameScene.Audio.isPlaying);
    }

    [Fact]
    public void NextOpensEmptyTimelinesOfTheSong()
    {
        GameScene.Tap("Start");
        GameScene.Tap("Next");
        // Next with no song picked leaves the FX screen closed.
        Assert.False(Shown("FX"));

        Pick("Tides");
        Assert.True(Shown("FX"));
        Assert.Equal("{\"effects\":[],\"duration\":30.0}", GameManager.Instance.CurrentCamTimeline.ToJson());
        Assert.Equal("{\"effects\":[],\"duration\":30.0}", GameManager.Instance.CurrentElementTimeline.ToJson());
    }

    [Fact]
    public void EffectsLineUpOnTheirTimelines()
    {
        Pick("Sunrise", "Vignette", "Water");
        Transform camRow = GameObject.Find("CamTimeline").transform;
        Assert.Equal("CAM_VIGNETTE", camRow.GetChild(0).gameObject.GetComponent<Image>().sprite.name);
        Assert.Equal("EL_WATER", GameObject.Find("ElementTimeline").transform.GetChild(0).gameObject.GetComponent<Image>().sprite.name);
        Assert.Equal(EFFECT.CAM_VIGNETTE, GameManager.Instance.CurrentCamTimeline.GetEffect(0));
        Assert.Equal(EFFECT.EL_WATER, GameManager.Instance.CurrentElementTimeline.GetEffect(0));
        Assert.True(Button("Play").interactable);

        // Vignette is already on the cam timeline, so this makes eleven adds in total. Only ten
        // rows and ten effects remain, because the timeline refuses an eleventh.
        for (int i = 0; i < 10; i++)
            GameScene.Tap("Color");
        Assert.Equal(10, camRow.childCount);
        Assert.Equal(10, GameManager.Instance.CurrentCamTimeline.EffectsCount);

        GameScene.Tap("ClearCam");
        Assert.Equal(0, camRow.childCount);
        Assert.Equal(0, GameManager.Instance.CurrentCamTimeline.EffectsCount);
        Assert.True(Button("Play").interactable);
        // Play is still enabled with an empty cam timeline, since the element timeline holds
        // Water. After 5.5 s the five-second countdown is over, Water is shown and no cam volume
        // exists.
        PlayAndWait(5.5f);
        Assert.True(Shown("WaterElement"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PostProcessVolume>());
        GameScene.Wait(20f);
        Assert.True(Shown("Go"));
    }

    [Fact]
    public void PlayCountsDownThenFollowsTheTimelines()
    {
        Pick("Sunrise", "Vignette", "Color", "Water", "Fire");
        PlayAndWait(0f);
        // Go and Back are hidden while the countdown shows 5.
        Assert.False(Shown("Go") || Shown("Back"));
        Assert.Equal("5", GameObject.Find("Countdown").GetComponent<Text>().text);

        GameScene.Wait(5.6f);
        Assert.True(GameScene.Audio.isPlaying);
        Assert.Equal(1f, GameScene.Audio.volume);
        Assert.Equal(1f, Volumes<Vignette>().Single().weight);
        Assert.True(Shown("WaterElement"));

        // 15.6 s in, the second of the two slots on each timeline is in force: Color replaces
        // Vignette and Fire replaces Water.
        GameScene.Wait(10f);
        Assert.Equal(1f, Volumes<ColorGrading>().Single().weight);
        Assert.True(Shown("FireElement"));
        Assert.False(Shown("WaterElement"));
        Assert.False(Shown("Go"));

        GameScene.Wait(10f);
        Assert.True(Shown("Go") && Shown("Back"));
    }

    [Fact]
    public void BouncesPulseWhilePlaying()
    {
        Pick("Sunrise", "Vignette", "Water");
        // A bounce before Play has no effect on the mixer.
        Singleton<WRLDSBallPlugin>.Instance.ReportBounce(1, 2f);
        GameScene.Wait(0.2f);
        Assert.Null(GameScene.Mixer.snapshotInForce);

        PlayAndWait(5.6f);
        Singleton<WRLDSBallPlugin>.Instance.ReportBounce(1, 2f);
        GameScene.Wait(0.2f);
        // During play a bounce adds a second Vignette volume on top of the timeline's one. It also
        // shows WaterBounce and switches to the LowPass snapshot for under a second.
        Assert.Equal(2, Volumes<Vignette>().Length);
        Assert.True(Shown("WaterBounce"));
        Assert.Equal("LowPass", GameScene.Mixer.snapshotInForce.name);
        GameScene.Wait(1f);
        Assert.Equal("Normal", GameScene.Mixer.snapshotInForce.name);

        int pulsesBefore = Volumes<Vignette>().Length;
        // The B key gives the same pulse and LowPass switch as a ball bounce.
        GameScene.Run("key B");
        GameScene.Wait(0.1f);
        Assert.Equal(pulsesBefore + 1, Volumes<Vignette>().Length);
        Assert.Equal("LowPass", GameScene.Mixer.snapshotInForce.name);
    }

    [Fact]
    public void TouchShowsBackForFiveSeconds()
    {
        Pick("Sunrise", "Fire");
        PlayAndWait(5.5f);
        GameScene.Run("touch");
        Assert.True(Shown("Back"));

        GameScene.Wait(5.1f);
        Assert.False(Shown("Back"));
        Assert.True(GameScene.Audio.isPlaying);
    }

    [Fact]
    public void BackWhilePlayingEndsTheEffects()
    {
        Pick("Sunrise", "Vignette", "Water");
        PlayAndWait(5.5f);
        GameScene.Run("touch");
        GameScene.Tap("Back");

        // Back during play removes every effect volume and element, stops the audio and returns to
        // the FX screen.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PostProcessVolume>());
        Assert.False(Shown("Elements") || Shown("WaterElement"));
        Assert.True(Shown("FX"));
        Assert.False(GameScene.Audio.isPlaying);
    }

    [Fact]
    public void TheBallIsScannedForAtStartAndOnState2()
    {
        // The first scan comes between 4.8 s and 5.1 s after the scene is built. Connection state
        // 2 triggers a scan, but state 1 does not.
        Assert.DoesNotContain("scanning", Output(() => GameScene.Wait(4.8f)));
        Assert.Contains("scanning", Output(() => GameScene.Wait(0.3f)));

        Assert.DoesNotContain("scanning", Output(() => Singleton<WRLDSBallPlugin>.Instance.ReportConnectionState(1, "connecting")));
        Assert.Contains("scanning", Output(() => Singleton<WRLDSBallPlugin>.Instance.ReportConnectionState(2, "disconnected")));
    }

    [Fact]
    public void LinkOpensTheScenesAddress()
    {
        Assert.Contains("OpenURL: " + GameScene.LinkAddress, Output(() => GameScene.Tap("Link")));
        // An empty address writes nothing to the console.
        Assert.Equal("", Output(() => UIController.Instance.OnClick_Link("")));
    }
}
