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
        vig.intensity.Override(0.75f);
        vig.smoothness.Override(1f);

        PostProcessVolume volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, vig);
        volume.weight = 0f;

        sequence = DOTween.Sequence()
            .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 1f, 0.5f))
            .AppendInterval(0.5f)
            .Append(DOTween.To(() => volume.weight, x => volume.weight = x, 0f, 0.5f))
            .OnComplete(() =>
            {
                RuntimeUtilities.DestroyVolume(volume, true, true);
                // The component removes itself after the volume goes, so repeated pulses do not
                // pile up.
                Destroy(this);
            });
    }

    public void Stop()
    {
        sequence.Complete();
    }
}
