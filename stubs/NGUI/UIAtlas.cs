// Stand-in for NGUI's UIAtlas and UISpriteData: an atlas holds named sprites with their sizes.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    internal List<UISpriteData> spriteList
    {
        get { return mSprites; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData s in mSprites)
        {
            if (s.name == name)
            {
                return s;
            }
        }
        return null;
    }
}

/// <summary>
/// NGUI's UISpriteData also holds position, borders and padding; here only name and size.
/// </summary>
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}
