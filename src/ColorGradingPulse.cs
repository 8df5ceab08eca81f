/*
 * Plays a short colour-grading pulse as soon as the component is added. Start builds a grading
 * profile with a random warm or cool tint and puts it in a quick volume on this object's layer. It
 * then fades the weight up, holds and fades it down, each step taking FX_DURATION, so the pulse
 * lasts three FX_DURATION periods. The completion callback destroys the volume and the component,
 * and Stop triggers that end early.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

public class ColorGradingPulse : MonoBehaviour
{
    Sequence sequence;

    // Start is called before the first frame update
    void Start()
    {
        ColorGrading col = ScriptableObject.CreateInstance<ColorGrading>();
        col.enabled.Override(true);
        col.gradingMode.Override(GradingMode.LowDefinitionRange);
        col.tonemapper.Override(Tonemapper.ACES);
        // A coin flip picks one of the two extremes of the tint range, so pulses alternate
        // unpredictably between the two colour shifts.
        col.tint.Override(Random.value < 0.5f ? -100f : 100f);
        // Contrast is fixed here, unlike ColorGradingFX, which takes it from Constants.
        col.contrast.Override(-27f);

        PostProcessVolume volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, col);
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
        // Completing the sequence fires OnComplete, so the volume and this component are removed
        // at once.
        sequence.Complete();
    }
}
