// Stand-in for the CameraFilterPack image effects: components that hold their effect values and draw nothing.
using UnityEngine;

/// <summary>
/// The CameraFilterPack image effects render their filter onto the camera image. These classes only
/// keep the fields the game sets and have no rendering code, so enabling them or changing their
/// values shows nothing.
/// </summary>
public class CameraFilterPack_AAA_Blood : MonoBehaviour
{
}

public class CameraFilterPack_AAA_Blood_Hit : MonoBehaviour
{
}

public class CameraFilterPack_AAA_WaterDrop : MonoBehaviour
{
}

public class CameraFilterPack_Atmosphere_Rain : MonoBehaviour
{
    public float DirectionX;
    public float Distortion;
    public float Fade;
    public float Intensity;
    public float Size;
    public float Speed;
    public float StormFlashOnOff;
}

public class CameraFilterPack_Blur_Bloom : MonoBehaviour
{
    public float Amount;
    public float Glow;
}

public class CameraFilterPack_Blur_BlurHole : MonoBehaviour
{
}

public class CameraFilterPack_Blur_Blurry : MonoBehaviour
{
}

public class CameraFilterPack_Blur_Movie : MonoBehaviour
{
    public float Factor;
    public int FastFilter;
    public float Radius;
}

public class CameraFilterPack_Blur_Noise : MonoBehaviour
{
}

public class CameraFilterPack_Blur_Steam : MonoBehaviour
{
}

public class CameraFilterPack_Broken_Screen : MonoBehaviour
{
}

public class CameraFilterPack_Classic_ThermalVision : MonoBehaviour
{
}

public class CameraFilterPack_Color_BrightContrastSaturation : MonoBehaviour
{
    public float Brightness;
    public float Contrast;
    public float Saturation;
}

public class CameraFilterPack_Color_Invert : MonoBehaviour
{
}

public class CameraFilterPack_Color_RGB : MonoBehaviour
{
}

public class CameraFilterPack_Drawing_CellShading : MonoBehaviour
{
}

public class CameraFilterPack_FX_EarthQuake : MonoBehaviour
{
    public float X;
    public float Y;
}

public class CameraFilterPack_FX_Glitch1 : MonoBehaviour
{
}

public class CameraFilterPack_FX_Spot : MonoBehaviour
{
}

public class CameraFilterPack_Film_ColorPerfection : MonoBehaviour
{
    public float Gamma;
}

public class CameraFilterPack_Film_Grain : MonoBehaviour
{
}

public class CameraFilterPack_Glow_Glow_Color : MonoBehaviour
{
}

public class CameraFilterPack_NewGlitch3 : MonoBehaviour
{
}

public class CameraFilterPack_TV_50 : MonoBehaviour
{
}

public class CameraFilterPack_TV_80 : MonoBehaviour
{
}

public class CameraFilterPack_TV_Chromatical : MonoBehaviour
{
}

public class CameraFilterPack_TV_WideScreenCircle : MonoBehaviour
{
    public float Size;
    public float Smooth;
}

public class CameraFilterPack_TV_WideScreenHorizontal : MonoBehaviour
{
    public float Size;
}
