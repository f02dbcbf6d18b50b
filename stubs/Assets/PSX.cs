// Stand-in for the PSX retro-look asset's volume components (namespace PSX): pixelation and dithering
// settings that its renderer features read. Recording only: the parameters hold their values.
using UnityEngine.Rendering;

namespace PSX
{
    public class Pixelation : VolumeComponent
    {
        public FloatParameter widthPixelation = new FloatParameter(512f);
        public FloatParameter heightPixelation = new FloatParameter(512f);
        public FloatParameter colorPrecision = new FloatParameter(32f);
    }

    public class Dithering : VolumeComponent
    {
        public IntParameter patternIndex = new IntParameter(0);
        public FloatParameter ditherThreshold = new FloatParameter(512f);
    }
}
