// Stand-in for the engine's ParticleSystem: records playing and the main module's start colour;
// no particles are simulated or drawn.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxGradient startColor = new MinMaxGradient(Color.white);
        [NonSerialized] bool playing;

        public bool isPlaying => playing;
        public bool isEmitting => playing;
        public MainModule main => new MainModule(this);

        /// <summary>Plays this system and the ones below it, as the engine does.</summary>
        public void Play() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = true; }
        public void Stop() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = false; }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
