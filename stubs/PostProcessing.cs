// Stand-in for the renderer's post-processing stack (UnityEngine.Rendering.PostProcessing): nothing
// is drawn; settings keep what Override was given and volumes keep their layer, priority and weight.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum GradingMode
    {
        LowDefinitionRange,
        HighDefinitionRange,
        External,
    }

    public enum Tonemapper
    {
        None,
        Neutral,
        ACES,
        Custom,
    }

    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public ParameterOverride<bool> enabled = new ParameterOverride<bool>();
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public ParameterOverride<GradingMode> gradingMode = new ParameterOverride<GradingMode>();
        public ParameterOverride<Tonemapper> tonemapper = new ParameterOverride<Tonemapper>();
        public ParameterOverride<float> tint = new ParameterOverride<float>();
        public ParameterOverride<float> contrast = new ParameterOverride<float>();
    }

    public sealed class Vignette : PostProcessEffectSettings
    {
        public ParameterOverride<bool> rounded = new ParameterOverride<bool>();
        public ParameterOverride<float> roundness = new ParameterOverride<float>();
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
        public ParameterOverride<float> smoothness = new ParameterOverride<float>();
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public float priority;
        public float weight = 1f;
        public PostProcessProfile profile;
    }

    public sealed class PostProcessManager
    {
        public static PostProcessManager instance { get; } = new PostProcessManager();

        /// <summary>
        /// A new object holding a volume with that layer, priority and settings.
        /// </summary>
        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            // The library's QuickVolume also marks the volume global. This stub's volume has no
            // such flag, and nothing is drawn.
            var volume = new GameObject("Quick Volume") { layer = layer }.AddComponent<PostProcessVolume>();
            volume.priority = priority;
            volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            volume.profile.settings.AddRange(settings);
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false)
        {
            if (volume == null)
                return;
            if (destroyProfile)
                Object.Destroy(volume.profile);
            Object.Destroy(destroyGameObject ? (Object)volume.gameObject : volume);
        }
    }
}
