/*
 * Plays a short, strong vignette flash as soon as the component is added. Start builds a vignette
 * at the maximum intensity and smoothness from Constants and puts it in a quick volume on this
 * object's layer. It fades the weight in, holds it and fades it out, each over FX_DURATION, for
 * three FX_DURATION periods in all. Completion destroys the volume and this component; Stop ends
 * it early through the same callback.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

public class VignettePulse : MonoBehaviour
{
    Sequence sequence;

    // Start is called before the first frame update
    void Start()
    {
        Vignette vig = ScriptableObject.CreateInstance<Vignette>();
        vig.enabled.Override(true);
        // The maximum values make the pulse stand out against a longer vignette running at the
        // same time.
        vig.intensity.Override(Constants.VIGNETTE_INTENSITY_MAX);
        vig.smoothness.Override(Constants.VIGNETTE_SMOOTH_MAX);

        PostProcessVolume volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, vig);
        volume.weight = 0f;

        sequence = DOTween.Sequence()
            .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 1f, Constants.FX_DURATION))
            .AppendInterval(Constants.FX_DURATION)
            .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 0f, Constants.FX_DURATION))
            .OnComplete(() =>
            {
                RuntimeUtilities.DestroyVolume(volume, true, true);
                Destroy(this);
            });
    }

    public void Stop()
    {
        // Completing the sequence fires OnComplete, so the pulse is cleaned up at once.
        sequence.Complete();
    }
}
