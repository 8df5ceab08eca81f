/*
 * Keeps one persistent audio player that plays song previews, full songs and timed mixer-snapshot
 * effects through a single AudioSource. A preview started by PlaySample is faded in and out by
 * Update and stopped once it has run SAMPLE_SONG_DURATION seconds. PlaySong replaces any preview
 * and ends its timer. PlayEffect moves the mixer to an effect snapshot and schedules StopEffect to
 * restore the normal snapshot one second later.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later copies remove their own component and leave this one in
    /// place.
    /// </summary>
    static AudioManager instance;
    [SerializeField] AudioSource audioSource = default;
    float sampleTimer = 0f;
    bool samplePlaying = false;

    [SerializeField] AudioMixerSnapshot normalSnap = default;
    [SerializeField] AudioMixerSnapshot lowpassSnap = default;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keeps the player alive across scene loads so a song keeps playing when the scene
            // changes.
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(this);
    }

    void Update()
    {
        if (samplePlaying)
        {
            // Fade-in at 0.5 per second from the 0.5 that PlaySample sets, so the volume reaches 1
            // after about one second.
            if (sampleTimer < Constants.SAMPLE_DATE_VOLUME)
                audioSource.volume += Time.deltaTime * 0.5f;
            sampleTimer += Time.deltaTime;
            // Fade-out at 0.1 per second once less than SAMPLE_DATE_VOLUME seconds of the preview
            // remain.
            if (Constants.SAMPLE_SONG_DURATION - sampleTimer < Constants.SAMPLE_DATE_VOLUME)
                audioSource.volume -= Time.deltaTime * 0.1f;

            if (sampleTimer > Constants.SAMPLE_SONG_DURATION)
            {
                sampleTimer = 0f;
                samplePlaying = false;
                StopAudio();
            }
        }
    }

    public void PlaySample(SongData song)
    {
        if (song == null)
        {
            Debug.LogError("Cannot play sample : Song is null");
            return;
        }

        // The clip is looked up under SONGS_FOLDER_PATH plus the song's path; if it is missing or
        // there is no source, nothing plays and no error is logged.
        AudioClip clip = Resources.Load(Constants.SONGS_FOLDER_PATH + song.path) as AudioClip;
        if (clip && audioSource)
        {
            audioSource.Stop();
            audioSource.volume = 0.5f;
            audioSource.clip = clip;
            // The preview starts at the song's sampleStart offset in seconds, not at the
            // beginning.
            audioSource.time = song.sampleStart;
            audioSource.Play();
            samplePlaying = true;
            // Restarting the timer makes a new pick get the full preview length and its own
            // fade-in.
            sampleTimer = 0f;
        }
    }

    public void PlaySong(SongData song)
    {
        if (song == null)
        {
            Debug.LogError("Cannot play song : Song is null");
            return;
        }

        AudioClip clip = Resources.Load(Constants.SONGS_FOLDER_PATH + song.path) as AudioClip;
        if (clip && audioSource)
        {
            // The song ends the preview, so the preview's fades and stop leave it alone.
            samplePlaying = false;
            sampleTimer = 0f;
            audioSource.Stop();
            audioSource.volume = 1f;
            audioSource.clip = clip;
            audioSource.time = 0f;
            audioSource.Play();
        }
    }

    public void PlayEffect(EFFECT newEffect)
    {
        if ((int)newEffect < 0 || (int)newEffect > (int)EFFECT.COUNT)
        {
            Debug.LogError("Invalid Audio Effect");
            return;
        }

        switch (newEffect)
        {
            case EFFECT.A_LOWPASS:
                // Only A_LOWPASS has a snapshot; any other accepted value only reschedules the
                // return to normal.
                lowpassSnap.TransitionTo(Constants.FX_A_TRANSITION);
                break;
        }
        // A new call moves the pending return to the normal snapshot to 1 second after it.
        CancelInvoke("StopEffect");
        Invoke("StopEffect", 1f);
    }

    public void StopEffect()
    {
        // Returns to the normal mixer snapshot over 0.25 seconds.
        normalSnap.TransitionTo(0.25f);
    }

    public void StopAudio()
    {
        if (audioSource)
            audioSource.Stop();
    }
}
