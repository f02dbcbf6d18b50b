// Stand-in for the Universal Render Pipeline (UnityEngine.Rendering.Universal): the pipeline asset's
// shadow settings, renderer features, decal projectors and the post-processing volume components
// the game sets. Recording only: values set are kept and can be read back; nothing is drawn.
namespace UnityEngine.Rendering.Universal
{
    public enum ShadowResolution { _256 = 256, _512 = 512, _1024 = 1024, _2048 = 2048, _4096 = 4096 }

    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        // Private serialized fields under the pipeline's own names: settings code sets them by reflection.
        [SerializeField] float m_ShadowDistance = 50f;
        [SerializeField] bool m_MainLightShadowsSupported = true;
        [SerializeField] ShadowResolution m_MainLightShadowmapResolution = ShadowResolution._2048;
        [SerializeField] bool m_AdditionalLightShadowsSupported;
        [SerializeField] ShadowResolution m_AdditionalLightsShadowmapResolution = ShadowResolution._2048;
        [SerializeField] bool m_SoftShadowsSupported;

        public float shadowDistance { get => m_ShadowDistance; set => m_ShadowDistance = Mathf.Max(0f, value); }
        public int mainLightShadowmapResolution => (int)m_MainLightShadowmapResolution;
        public int additionalLightsShadowmapResolution => (int)m_AdditionalLightsShadowmapResolution;
        public bool supportsMainLightShadows => m_MainLightShadowsSupported;
        public bool supportsAdditionalLightShadows => m_AdditionalLightShadowsSupported;
        public bool supportsSoftShadows => m_SoftShadowsSupported;
    }

    /// <summary>A renderer pass added to the pipeline (here any feature, such as the PSX ones, is this type).</summary>
    public class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField] bool m_Active = true;
        public bool isActive => m_Active;
        public void SetActive(bool active) => m_Active = active;
    }

    public class DecalProjector : MonoBehaviour { }

    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f, true);
    }

    public sealed class MotionBlur : VolumeComponent { }

    public sealed class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new FloatParameter(0f);
        public ClampedFloatParameter contrast = new ClampedFloatParameter(0f, -100f, 100f);
        public ColorParameter colorFilter = new ColorParameter(Color.white);
        public ClampedFloatParameter hueShift = new ClampedFloatParameter(0f, -180f, 180f);
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }
}
