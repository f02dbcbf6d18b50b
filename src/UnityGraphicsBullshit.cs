/*
 * Write-only properties, each setting one private field of the active Universal Render Pipeline
 * asset by field name through reflection.
 */
using System.Reflection;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Shadow settings that the pipeline asset keeps private, set through reflection on the active
/// pipeline asset.
/// </summary>
public static class UnityGraphicsBullshit
{
    static void SetField(string fieldName, object value)
    {
        // The current pipeline must be a UniversalRenderPipelineAsset. If the asset declares no
        // field with that name, GetField returns null and SetValue then throws a
        // NullReferenceException.
        typeof(UniversalRenderPipelineAsset)
            .GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(GraphicsSettings.currentRenderPipeline, value);
    }

    public static ShadowResolution MainLightShadowResolution { set { SetField("m_MainLightShadowmapResolution", value); } }
    public static ShadowResolution AdditionalLightShadowResolution { set { SetField("m_AdditionalLightsShadowmapResolution", value); } }
    public static bool MainLightCastShadows { set { SetField("m_MainLightShadowsSupported", value); } }
    public static bool AdditionalLightCastShadows { set { SetField("m_AdditionalLightShadowsSupported", value); } }
    public static bool SoftShadowsEnabled { set { SetField("m_SoftShadowsSupported", value); } }
}
