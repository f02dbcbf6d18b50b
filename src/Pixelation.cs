/*
 * Holds a pixelation render texture; ScalePixelation reads the screen's height and width.
 */
using UnityEngine;

public class Pixelation : MonoBehaviour
{
    [SerializeField] private RenderTexture pixelationTexture;

    public void ScalePixelation(int multiplier)
    {
        int scaleHeight = Screen.height;
        int scaleWidth = Screen.width;
    }
}
