using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image that draws only where the stencil doesn't match, so it shows outside a parent Mask instead
/// of inside it.
/// </summary>
public class CutoutMaskUI : Image
{
    public override Material materialForRendering
    {
        get
        {
            // Copies the base material so the stencil change doesn't alter other images that share
            // it.
            Material material = new Material(base.materialForRendering);
            material.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            return material;
        }
    }
}
