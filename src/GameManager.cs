/*
 * Runs the playback session for one selected song and two effect timelines, one for camera effects
 * and one for element effects. SetSelectedSong builds empty timelines sized to the song, and
 * StartSong waits START_DELAY before starting the audio, the AR effects and the first effect of
 * each timeline. Update advances a playTime shared by both timelines and hands FXManager the next
 * effect whenever a slot's end date passes. Bounces from the ball plugin are passed to the main
 * thread, where they trigger pulses while playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    static GameManager instance;

    SongData selectedSong;

    /// <summary>
    /// Both timelines must be set, usually by SetSelectedSong, before playback starts, because
    /// Update and StartAudio read them without null checks.
    /// </summary>
    Timeline currentCamTimeline;
    Timeline currentElementTimeline;
    bool playing;

    float playTime = 0f;
    int currCamFxIndex = 0;
    int currElementFxIndex = 0;

    float shakeTimer = 0f;
    bool shaking = false;

    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Timeline CurrentCamTimeline
    {
        get
        {
            return currentCamTimeline;
        }
        set
        {
            currentCamTimeline = value;
        }
    }

    public Timeline CurrentElementTimeline
    {
        get
        {
            return currentElementTimeline;
        }
        set
        {
            currentElementTimeline = value;
        }
    }

    public bool Playing
    {
        get
        {
            return playing;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(this);
    }

    void Start()
    {
        // Keeps the device screen from dimming during a session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Subscribing here lets bounces and connection changes from the ball plugin reach this
        // instance.
        Singleton<WRLDSBallPlugin>.Instance.OnConnectionStateChange += ConnectionStateChangeHandler;
        Singleton<WRLDSBallPlugin>.Instance.OnBounce += BounceHandler;
    }

    // Update is called once per frame
    void Update()
    {
        if (!playing)
            return;

        // The B key stands in for a real bounce, which lets playback be tested without the ball.
        if (Input.GetKeyDown(KeyCode.B))
            BounceHandler(1, 1f);

        playTime += Time.deltaTime;

        // For a 120 s song with 3 camera effects the dates are 40, 80 and 120. Once playTime
        // passes 40 the index moves to 1 and effect 1 starts; passing 120 on the last index ends
        // playback.
        if (currentCamTimeline.EffectsCount > 0 && playTime > currentCamTimeline.GetDate(currCamFxIndex))
        {
            if (currCamFxIndex < currentCamTimeline.EffectsCount - 1)
            {
                currCamFxIndex++;
                FXManager fx = FXManager.Instance;
                if (fx != null)
                    fx.SetCamEffect(currentCamTimeline.GetEffect(currCamFxIndex));
            }
            else
            {
                // Ending either timeline stops playback and resets the shared playTime, so the
                // element check below sees 0 on this frame.
                playing = false;
                currCamFxIndex = 0;
                playTime = 0f;
                UIController ui = UIController.Instance;
                if (ui != null)
                    ui.ShowTextPlay();
            }
        }

        if (currentElementTimeline.EffectsCount > 0 && playTime > currentElementTimeline.GetDate(currElementFxIndex))
        {
            if (currElementFxIndex < currentElementTimeline.EffectsCount - 1)
            {
                currElementFxIndex++;
                FXManager fx = FXManager.Instance;
                if (fx != null)
                    fx.SetElementEffect(currentElementTimeline.GetEffect(currElementFxIndex));
            }
            else
            {
                playing = false;
                currElementFxIndex = 0;
                playTime = 0f;
                UIController ui = UIController.Instance;
                if (ui != null)
                    ui.ShowTextPlay();
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Checked again because the timeline blocks above may have stopped playback on
                // this frame.
                if (playing)
                {
                    UIController ui = UIController.Instance;
                    if (ui != null)
                        ui.ShowBackButton();
                }
            }
        }
    }

    public void ResetGame()
    {
        playTime = 0f;
        currCamFxIndex = 0;
        currElementFxIndex = 0;
        UIController ui = UIController.Instance;
        if (ui != null)
            ui.ShowTextPlay();
        FXManager fx = FXManager.Instance;
        // Effects are hidden before playing is cleared, so a bounce queued in between finds no
        // current effect.
        if (fx != null)
            fx.HideAll();
        playing = false;
    }

    public void SetSelectedSong(SongData song)
    {
        selectedSong = song;
        // Each timeline starts empty and sized to the song's duration, which replaces any effects
        // chosen for an earlier song.
        currentCamTimeline = new Timeline(song);
        currentElementTimeline = new Timeline(song);
    }

    public void StartSong()
    {
        // StartAudio is called by name after START_DELAY seconds.
        Invoke("StartAudio", Constants.START_DELAY);
    }

    void StartAudio()
    {
        AudioManager audio = AudioManager.Instance;
        if (audio != null)
            audio.PlaySong(selectedSong);

        ARController ar = ARController.Instance;
        if (ar != null)
            ar.StartFX();

        // The counters are reset here as well, so starting again after a stop begins at the first
        // slot.
        playTime = 0f;
        currCamFxIndex = 0;
        currElementFxIndex = 0;
        playing = true;

        // Only effect 0 is set here; Update sets the later ones as their start dates pass.
        if (currentCamTimeline.EffectsCount > 0)
        {
            FXManager fx = FXManager.Instance;
            if (fx != null)
                fx.SetCamEffect(currentCamTimeline.GetEffect(0));
        }

        if (currentElementTimeline.EffectsCount > 0)
        {
            FXManager fx = FXManager.Instance;
            if (fx != null)
                fx.SetElementEffect(currentElementTimeline.GetEffect(0));
        }
    }

    private void BounceHandler(int type, float sumG)
    {
        // The plugin event may arrive off the main thread, so the work is queued as a coroutine on
        // the dispatcher; the type and sumG are not used.
        UnityMainThreadDispatcher.Instance().Enqueue(OnBounce());
    }

    public IEnumerator OnBounce()
    {
        // The check and the effects run on the first step of the coroutine, and it ends one frame
        // later.
        if (playing)
        {
            FXManager fx = FXManager.Instance;
            if (fx != null)
            {
                fx.PlayEffect();
                fx.PlayAudioEffect(EFFECT.A_LOWPASS);
            }
        }
        yield return null;
    }

    private void ConnectionStateChangeHandler(int connectionState, string stateMessage)
    {
        // Any connection state other than 2 is ignored; state 2 starts a new scan for devices.
        if (connectionState == 2)
        {
            Singleton<WRLDSBallPlugin>.Instance.ScanForDevices();
        }
    }
}
