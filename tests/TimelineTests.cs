/*
 * These tests check the Timeline rules directly, on timelines built from a bare SongData: dates
 * are respaced evenly, effects are capped at ten, invalid effects are refused, and effects and
 * duration survive a JSON round trip. They also check the shipped song list and that PlaySong
 * overrides a running preview.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimelineTests
{
    static Timeline Make(float duration, params EFFECT[] effects)
    {
        var timeline = new Timeline(new SongData { duration = duration });
        foreach (EFFECT effect in effects)
            timeline.AddEffect(effect);
        return timeline;
    }

    [Fact]
    public void AddEffectRespacesAllDatesEvenly()
    {
        Timeline timeline = Make(120f, EFFECT.CAM_VIGNETTE, EFFECT.CAM_COLOR, EFFECT.CAM_VIGNETTE);

        // Each date is the end of an equal slot: 120 s split over three effects gives 40, 80 and
        // 120.
        Assert.Equal(new[] { 40f, 80f, 120f }, new[] { timeline.GetDate(0), timeline.GetDate(1), timeline.GetDate(2) });
        Assert.Equal(40f, timeline.EffectDuration);
        // An empty timeline reports an effect duration of 0.
        Assert.Equal(0f, Make(120f).EffectDuration);
    }

    [Fact]
    public void AddEffectRefusesInvalidEffectsAndAnEleventh()
    {
        Timeline timeline = Make(60f, EFFECT.COUNT, (EFFECT)(-1));
        Assert.Equal(0, timeline.EffectsCount);

        for (int i = 0; i < 11; i++)
            timeline.AddEffect(EFFECT.EL_FIRE);
        Assert.Equal(10, timeline.EffectsCount);
        // Ten effects over 60 s put the last date at the song's end.
        Assert.Equal(60f, timeline.GetDate(9));
    }

    [Fact]
    public void ClearAllAndRemoveEffectKeepDatesInStep()
    {
        Timeline timeline = Make(120f, EFFECT.CAM_VIGNETTE, EFFECT.CAM_COLOR, EFFECT.CAM_VIGNETTE);
        timeline.ClearAll();
        timeline.AddEffect(EFFECT.CAM_COLOR);
        Assert.Equal(120f, timeline.GetDate(0));
        // After ClearAll and one add, slot 0 ends at 120. Slot 1, now unused, reads 0 instead of
        // throwing.
        Assert.Equal(0f, timeline.GetDate(1));

        timeline = Make(120f, EFFECT.CAM_VIGNETTE, EFFECT.CAM_COLOR, EFFECT.CAM_VIGNETTE);
        timeline.RemoveEffect(0);
        // Removing one of three effects respaces the remaining two to 60 and 120.
        Assert.Equal(new[] { 60f, 120f }, new[] { timeline.GetDate(0), timeline.GetDate(1) });
        timeline.AddEffect(EFFECT.CAM_COLOR);
        Assert.Equal(new[] { 40f, 80f, 120f }, new[] { timeline.GetDate(0), timeline.GetDate(1), timeline.GetDate(2) });
    }

    [Fact]
    public void JsonKeepsEffectsAndDuration()
    {
        Timeline copy = Timeline.FromJson(Make(90f, EFFECT.EL_WATER, EFFECT.EL_FIRE).ToJson());

        Assert.Equal(2, copy.EffectsCount);
        Assert.Equal(EFFECT.EL_FIRE, copy.GetEffect(1));
        Assert.Equal(45f, copy.EffectDuration);
        // An empty string gives null rather than an empty timeline.
        Assert.Null(Timeline.FromJson(""));
    }
}

public class SongLoaderTests
{
    [Fact]
    public void ListsTheShippedSongs()
    {
        // Reset drops the objects left by earlier tests before a new SongLoader is added.
        EngineLoop.Reset();
        new GameObject("Managers").AddComponent<SongLoader>();

        var songs = SongLoader.Instance.GetSongsList();
        Assert.Equal(new[] { "Sunrise", "Tides", "Embers" }, songs.ConvertAll(s => s.title));
        Assert.All(songs, s => Assert.NotNull(Resources.Load("Songs/" + s.path) as AudioClip));
    }
}

public class AudioManagerTests
{
    [Fact]
    public void PlaySongEndsThePreview()
    {
        GameScene.Build();
        AudioManager audio = AudioManager.Instance;
        AudioSource source = GameScene.Audio;
        var song = new SongData { title = "Sunrise", path = "sunrise", duration = 20f, sampleStart = 4f };

        audio.PlaySample(song);
        EngineLoop.Step(1f);
        audio.PlaySong(song);
        // Twelve one-second frames give any pending preview fade or stop time to act. Even so, the
        // song must still play at full volume from position 0.
        for (int i = 0; i < 12; i++)
            EngineLoop.Step(1f);

        Assert.True(source.isPlaying);
        Assert.Equal(1f, source.volume);
        Assert.Equal(0f, source.time);
    }
}
