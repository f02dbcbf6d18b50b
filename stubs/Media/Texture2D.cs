// Stand-in for the engine's Texture2D pixels: a texture holds colours (row 0 at the bottom), the
// screen reads as black, and PNG encoding and decoding are real (handed to BigGustave).
using System;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public partial class Texture2D
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }

        /// <summary>Copies a rectangle of the screen to (destX, destY); the screen reads as black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (source.x + x < Screen.width && source.y + y < Screen.height) SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            var rgba = new byte[width * height * 4]; // FromBgra32Pixels reads the bytes as R, G, B, A
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    rgba[i] = Byte(c.r); rgba[i + 1] = Byte(c.g); rgba[i + 2] = Byte(c.b); rgba[i + 3] = alpha ? Byte(c.a) : (byte)255;
                }
            return PngBuilder.FromBgra32Pixels(rgba, width, height, alpha).Save(new PngBuilder.SaveOptions { AttemptCompression = true });
        }

        /// <summary>Loads a PNG image, taking its size; false (texture unchanged) for data that is no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); }
            catch (Exception) { return false; }
            width = png.Width; height = png.Height; format = TextureFormat.ARGB32;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }

        static byte Byte(float v) => (byte)Mathf.Round(Mathf.Clamp01(v) * 255f);
    }
}
