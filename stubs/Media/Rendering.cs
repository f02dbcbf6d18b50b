// Stand-in for the engine's lights, renderers and lighting settings (UnityEngine.Light, Renderer,
// MeshRenderer, SpriteRenderer, Gradient, RenderSettings, QualitySettings): values are recorded, nothing is drawn.
using System;
using System.Runtime.CompilerServices;
using StandIn;
#pragma warning disable CA2255 // module initializers subscribe to the host's reset

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool instanced;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
        /// <summary>This renderer's own copy of its material, made on first access as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!instanced && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    instanced = true;
                }
                return shared;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Colour and alpha keys blended linearly; white and opaque until keys are set.</summary>
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys { get => (GradientColorKey[])colors.Clone(); set => SetKeys(value, alphas); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])alphas.Clone(); set => SetKeys(colors, value); }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            colors = (GradientColorKey[])colorKeys.Clone();
            alphas = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(colors, (p, q) => p.time.CompareTo(q.time));
            Array.Sort(alphas, (p, q) => p.time.CompareTo(q.time));
        }

        public Color Evaluate(float time)
        {
            var (i, j, f) = Span(Array.ConvertAll(colors, k => k.time), time);
            var (p, q, g) = Span(Array.ConvertAll(alphas, k => k.time), time);
            Color c = Color.Lerp(colors[i].color, colors[j].color, f);
            c.a = Mathf.Lerp(alphas[p].alpha, alphas[q].alpha, g);
            return c;
        }

        /// <summary>The keys on either side of a time (sorted key times) and how far it lies between them.</summary>
        static (int, int, float) Span(float[] times, float t)
        {
            if (t <= times[0]) return (0, 0, 0f);
            for (int i = 1; i < times.Length; i++)
                if (t <= times[i]) return (i - 1, i, times[i] > times[i - 1] ? (t - times[i - 1]) / (times[i] - times[i - 1]) : 1f);
            return (times.Length - 1, times.Length - 1, 0f);
        }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }

        static void Defaults()
        {
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f);
            ambientEquatorColor = new Color(0.114f, 0.125f, 0.133f);
            fogColor = new Color(0.5f, 0.5f, 0.5f);
            fogDensity = 0.01f;
        }
        /// <summary>
        /// Unlike Unity, where these values come from the loaded scene's lighting settings, the
        /// stub sets fixed defaults once at start-up and sets them again on every host reset.
        /// </summary>
        [ModuleInitializer] internal static void Init() { Defaults(); Host.Reset_ += Defaults; }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int vSyncCount { get; set; } = 1;
        [ModuleInitializer] internal static void Init() => Host.Reset_ += () => { masterTextureLimit = 0; vSyncCount = 1; };
    }
}
