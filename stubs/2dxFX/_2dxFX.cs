// Stand-in for the 2DxFX sprite shader components: they hold their shader values and draw nothing.
using UnityEngine;

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR;
    public float _ColorG;
    public float _ColorB;
}

public class _2dxFX_Outline : MonoBehaviour
{
    public Color _ColorX;
    public float _OutLineSpread;
}

public class _2dxFX_IcedFX : MonoBehaviour
{
    public float Iced;
}

public class _2dxFX_Hologram : MonoBehaviour
{
}
