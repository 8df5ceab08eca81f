/*
 * Holds the song and effect-timeline data and its JSON round trip through JsonUtility. A Timeline
 * splits a song's duration into equal slots, one per effect, and keeps the end time of each slot
 * in a list. That list is not serialized; RespaceDates rebuilds it after every add, remove or
 * clear. Invalid indices are logged and answered with a fallback value instead of an exception.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SongData
{
    public string title;
    public string path;
    public float duration;
    public float sampleStart;

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public static SongData FromJson(string json)
    {
        // An empty or null string gives null instead of a parse attempt.
        if (string.IsNullOrEmpty(json)) return null;
        return JsonUtility.FromJson<SongData>(json);
    }
}

[System.Serializable]
public class SongsList
{
    public List<SongData> songs;

    public SongsList()
    {
        songs = new List<SongData>();
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public static SongsList FromJson(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        return JsonUtility.FromJson<SongsList>(json);
    }
}

[System.Serializable]
public class Timeline
{
    /// <summary>
    /// Only the effects and the duration are written to JSON; dates is private without
    /// SerializeField, so JsonUtility skips it.
    /// </summary>
    [SerializeField] List<EFFECT> effects = default;
    [SerializeField] float duration = default;

    List<float> dates = default;

    public Timeline()
    {
        effects = new List<EFFECT>();
        dates = new List<float>();
    }

    /// <summary>
    /// With a null song the duration keeps its default, so every computed date becomes 0.
    /// </summary>
    public Timeline(SongData song)
    {
        effects = new List<EFFECT>();
        dates = new List<float>();
        if (song != null)
            duration = song.duration;
    }

    public int EffectsCount
    {
        get
        {
            return effects != null ? effects.Count : 0;
        }
    }

    public float EffectDuration
    {
        get
        {
            if (effects == null || effects.Count == 0)
                return 0f;
            // The length of one slot; for example, a 120 s song with 4 effects gives 30 s per
            // effect.
            return duration / effects.Count;
        }
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public static Timeline FromJson(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        return JsonUtility.FromJson<Timeline>(json);
    }

    public void AddEffect(EFFECT newEffect)
    {
        if (effects == null)
            effects = new List<EFFECT>();

        // The bounds check runs before the cap check, so an invalid value is rejected even when
        // the list is full.
        if ((int)newEffect < 0 || (int)newEffect >= (int)EFFECT.COUNT)
        {
            Debug.LogError("Cannot add effect : invalid index");
            return;
        }

        // At MAX_FX_NUMBER effects the new one is dropped with a warning, and the dates are not
        // rebuilt.
        if (effects.Count >= Constants.MAX_FX_NUMBER)
        {
            Debug.LogWarning("Cannot add effect : maximum number reached");
            return;
        }

        effects.Add(newEffect);

        RespaceDates();
    }

    /// <summary>
    /// Gives every effect an end date, evenly spaced; for 120 s and 3 effects the dates are 40, 80
    /// and 120.
    /// </summary>
    void RespaceDates()
    {
        if (dates == null)
            dates = new List<float>();

        dates.Clear();
        // When the list is empty, float division by zero does not throw and the loop runs zero
        // times, so dates is left empty.
        float newDate = duration / effects.Count;
        for (int i = 0; i < effects.Count; i++)
            dates.Add((i + 1) * newDate);
    }

    public void RemoveEffect(int effectPos)
    {
        if (effects == null || effects.Count == 0 || effectPos < 0 || effectPos >= effects.Count)
        {
            Debug.LogError("Cannot remove effect " + effectPos);
            return;
        }

        effects.RemoveAt(effectPos);
        RespaceDates();
    }

    public void ClearAll()
    {
        // Nothing to clear, so the dates are left as they are.
        if (effects == null || effects.Count == 0)
            return;

        effects.Clear();
        RespaceDates();
    }

    public EFFECT GetEffect(int index)
    {
        if (effects == null || effects.Count == 0 || index < 0 || index >= effects.Count)
        {
            Debug.LogError("Cannot get effect " + index);
            // INVALID is the fallback for a bad index, so callers get a value instead of an
            // exception.
            return EFFECT.INVALID;
        }

        return effects[index];
    }

    public float GetDate(int index)
    {
        if (dates == null || dates.Count == 0 || index < 0 || index >= dates.Count)
        {
            Debug.LogError("Cannot get date " + index);
            // A bad index gives 0, which any positive playTime already exceeds.
            return 0f;
        }

        return dates[index];
    }
}
