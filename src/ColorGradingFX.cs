/*
 * Adds a temporary colour-grading look to the camera for a set time. Play builds a grading profile
 * in code, puts it in a quick volume on this object's layer and runs a tween sequence. The
 * sequence fades the volume weight from 0 to 1 over FX_DURATION, holds it for the given duration,
 * fades back to 0, and then destroys both the volume and this component. Stop completes the
 * sequence at once, so the same cleanup runs immediately.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

public class ColorGradingFX : MonoBehaviour
{
    Sequence sequence;

    public void Play(float duration)
    {
        ColorGrading col = ScriptableObject.CreateInstance<ColorGrading>();
        col.enabled.Override(true);
        col.gradingMode.Override(GradingMode.HighDefinitionRange);
        col.tonemapper.Override(Tonemapper.ACES);
        col.tint.Override(Constants.TINT);
        col.contrast.Override(Constants.CONTRAST);

        // Priority 100 places this volume above lower-priority volumes on the layer; starting at
        // weight 0 keeps the look hidden until the fade begins.
        PostProcessVolume volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, col);
        volume.weight = 0f;

        sequence = DOTween.Sequence()
           .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 1f, Constants.FX_DURATION))
           .AppendInterval(duration)
           .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 0f, Constants.FX_DURATION))
           .OnComplete(() =>
           {
               RuntimeUtilities.DestroyVolume(volume, true, true);
               Destroy(this);
           });
    }

    public void Stop()
    {
        // Complete jumps to the end of the sequence and fires OnComplete, which removes the volume
        // and this component.
        sequence.Complete();
    }
}
