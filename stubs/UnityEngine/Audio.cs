// Stand-in for the engine's audio mixer (UnityEngine.Audio): no sound device, so the mixer only
// records which snapshot is in force.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

        public AudioMixerSnapshot snapshotInForce { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out AudioMixerSnapshot snapshot))
                snapshots[name] = snapshot = new AudioMixerSnapshot(this) { name = name };
            return snapshot;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.snapshotInForce = this;
        }
    }
}
