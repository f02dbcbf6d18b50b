/*
 * Every frame, including in edit mode because of ExecuteAlways, sets each listed renderer
 * feature's active state to its isEnabled flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;


[ExecuteAlways]
public class RenderFeatureToggler : MonoBehaviour
{
    [SerializeField] UniversalRenderPipelineAsset pipelineAsset;
    [SerializeField] List<RenderFeatureToggle> renderFeatures = new List<RenderFeatureToggle>();

    private void Update()
    {
        foreach (var toggle in renderFeatures)
        {
            toggle.feature.SetActive(toggle.isEnabled);
        }
    }
}
