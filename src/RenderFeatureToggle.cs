using UnityEngine.Rendering.Universal;

/// <summary>
/// A renderer feature and the state RenderFeatureToggler keeps it in.
/// </summary>
[System.Serializable]
public class RenderFeatureToggle
{
    public ScriptableRendererFeature feature;
    public bool isEnabled;
}
