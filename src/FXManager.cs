/*
 * Turns the effects chosen in the timelines into visible and audible output, as one persistent
 * instance. SetCamEffect and SetElementEffect are called at the start of each timeline slot. They
 * record the slot's effect and start a long effect lasting one slot, read from GameManager's
 * timelines. PlayEffect runs on each bounce and fires short pulses for whichever effects are
 * current. HideAll clears the current effects, completes every effect component on the camera
 * object, ends the audio effect and resets the AR scene.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class FXManager : MonoBehaviour
{
    static FXManager instance;

    /// <summary>
    /// Effect components are added to and searched for on this object, which is expected to hold
    /// the post-processing layer.
    /// </summary>
    [SerializeField] GameObject cameraObject = default;

    /// <summary>
    /// The camera and element effects of the current slot are stored separately so a bounce can
    /// pulse both.
    /// </summary>
    EFFECT currentCamFx;
    EFFECT currentElementFx;

    public static FXManager Instance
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
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(this);
    }

    public void SetCamEffect(EFFECT newEffect)
    {
        if ((int)newEffect < 0 || (int)newEffect >= (int)EFFECT.COUNT)
        {
            Debug.LogError("Invalid effect index");
            return;
        }

        currentCamFx = newEffect;

        // Requires GameManager and its camera timeline to be set; the effect lasts one slot, for
        // example 40 s for a 120 s song with 3 effects.
        float duration = GameManager.Instance.CurrentCamTimeline.EffectDuration;

        switch (currentCamFx)
        {
            case EFFECT.CAM_VIGNETTE:
                {
                    if (cameraObject == null) break;
                    // Each slot adds a new component, so several can stack while earlier ones are
                    // still fading out.
                    VignetteFX fx = cameraObject.AddComponent<VignetteFX>();
                    if (fx == null) break;
                    fx.Play(duration);
                }
                break;

            case EFFECT.CAM_COLOR:
                {
                    if (cameraObject == null) break;
                    ColorGradingFX fx = cameraObject.AddComponent<ColorGradingFX>();
                    if (fx == null) break;
                    fx.Play(duration);
                }
                break;

            // No effect is implemented for grain; only the current value is recorded.
            case EFFECT.CAM_GRAIN:
                break;
        }
    }

    public void SetElementEffect(EFFECT newEffect)
    {
        if ((int)newEffect < 0 || (int)newEffect >= (int)EFFECT.COUNT)
        {
            Debug.LogError("Invalid effect index");
            return;
        }

        currentElementFx = newEffect;

        // Needs GameManager's element timeline to be set before it is called.
        float duration = GameManager.Instance.CurrentElementTimeline.EffectDuration;

        switch (currentElementFx)
        {
            case EFFECT.EL_EARTH:
                break;

            case EFFECT.EL_WATER:
                // The AR scene shows water for the length of the slot.
                ARController.Instance.ShowWater(duration);
                break;

            case EFFECT.EL_FIRE:
                ARController.Instance.ShowFire(duration);
                break;
        }
    }

    public void PlayEffect()
    {
        // The early return happens only when both current effects are outside 0 to COUNT; one
        // valid effect is enough to continue.
        if ((int)currentCamFx < 0 || (int)currentCamFx > (int)EFFECT.COUNT)
            if ((int)currentElementFx < 0 || (int)currentElementFx > (int)EFFECT.COUNT)
            {
                Debug.LogError("No current Fx");
                return;
            }

        switch (currentCamFx)
        {
            case EFFECT.CAM_VIGNETTE:
                {
                    if (cameraObject == null) break;
                    // A pulse component starts by itself in Start, so adding it is enough to
                    // trigger it.
                    cameraObject.AddComponent<VignettePulse>();
                }
                break;

            case EFFECT.CAM_COLOR:
                {
                    if (cameraObject == null) break;
                    cameraObject.AddComponent<ColorGradingPulse>();
                }
                break;

            case EFFECT.CAM_GRAIN:
                break;
        }

        switch (currentElementFx)
        {
            case EFFECT.EL_EARTH:
                break;

            case EFFECT.EL_WATER:
                {
                    ARController ar = ARController.Instance;
                    if (ar == null) break;
                    ar.PlayWaterBounce();
                }
                break;

            case EFFECT.EL_FIRE:
                {
                    ARController ar = ARController.Instance;
                    if (ar == null) break;
                    ar.PlayFireBounce();
                }
                break;

            // An element timeline can also hold the audio effect, which is then fired on each
            // bounce.
            case EFFECT.A_LOWPASS:
                {
                    AudioManager audio = AudioManager.Instance;
                    if (audio == null) break;
                    audio.PlayEffect(EFFECT.A_LOWPASS);
                }
                break;
        }
    }

    public void PlayAudioEffect(EFFECT audioEffect)
    {
        // Only A_LOWPASS is handled; any other value does nothing.
        switch(audioEffect)
        {
            case EFFECT.A_LOWPASS:
                {
                    AudioManager audio = AudioManager.Instance;
                    if (audio == null) break;
                    audio.PlayEffect(EFFECT.A_LOWPASS);
                }
                break;
        }
    }

    public void StopAudioEffect()
    {
        AudioManager audio = AudioManager.Instance;
        if (audio == null) return;
        audio.StopEffect();
    }

    public void HideAll()
    {
        // Clearing both fields first stops further bounces from firing the effects that are being
        // torn down.
        currentCamFx = EFFECT.INVALID;
        currentElementFx = EFFECT.INVALID;

        StopAudioEffect();

        // Every stacked component of each type is stopped.
        foreach (VignetteFX vf in cameraObject.GetComponents<VignetteFX>())
            vf.Stop();

        foreach (ColorGradingFX cf in cameraObject.GetComponents<ColorGradingFX>())
            cf.Stop();

        foreach (VignettePulse vp in cameraObject.GetComponents<VignettePulse>())
            vp.Stop();

        foreach (ColorGradingPulse gp in cameraObject.GetComponents<ColorGradingPulse>())
            gp.Stop();

        // The camera effects are stopped before this point, so they are cleared even when no AR
        // controller exists.
        ARController ar = ARController.Instance;
        if (ar == null) return;
        ar.ResetAll();
    }
}
