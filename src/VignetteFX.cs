/*
 * Darkens the edges of the camera view with a vignette for a set time. Play builds a square
 * vignette profile from Constants, puts it in a quick volume on this object's layer, and tweens
 * the weight from 0 to 1, holds it for the given duration and tweens it back to 0. Each fade takes
 * FX_DURATION. On completion the volume and this component are destroyed, and Stop completes the
 * sequence so that cleanup runs at once.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

public class VignetteFX : MonoBehaviour
{
    Sequence sequence;

    public void Play(float duration)
    {
        Vignette vig = ScriptableObject.CreateInstance<Vignette>();
        vig.enabled.Override(true);
        // Turning rounding off with roundness 0 gives the vignette a square shape instead of a
        // circle.
        vig.rounded.Override(false);
        vig.roundness.Override(0f);
        vig.intensity.Override(Constants.VIGNETTE_INTENSITY);
        vig.smoothness.Override(Constants.VIGNETTE_SMOOTH);

        PostProcessVolume volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, vig);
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
        // Completing fires OnComplete, which removes the volume and this component.
        sequence.Complete();
    }
}
