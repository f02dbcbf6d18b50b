using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image that draws only where the stencil doesn't match, so it shows outside a parent Mask instead
/// of inside it.
/// </summary>
public class CutoutMaskUI : Image
{
    private Material baseMaterial;
    private Material cutoutMaterial;

    public override Material materialForRendering
    {
        get
        {
            // Copies the base material so the stencil change doesn't alter other images that share
            // it. The copy is kept, and made again only when the base material changes.
            Material material = base.materialForRendering;
            if (material != baseMaterial)
            {
                baseMaterial = material;
                cutoutMaterial = new Material(material);
                cutoutMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            }
            return cutoutMaterial;
        }
    }
}
