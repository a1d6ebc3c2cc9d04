/*
 * Loads NGUI atlases synchronously through ResourceMgr and returns the UIAtlas on the loaded
 * prefab's root. It returns null when the bundle, its main object or the component is missing.
 * Relative names are placed under the Atlas folder with a .prefab suffix. The key icon atlas is
 * picked from the mobile and controller flags, and icon sizes follow each sprite's proportions.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// NGUI 图集加载：图集是根节点挂着 UIAtlas 的预制体，预制体名即图集名
    /// </summary>
    public class AtlasService : SingletonMonoBehaviour<AtlasService>
    {
        private const string AtlasRoot = "Atlas\\";
        // 按键图标图集：触控、手柄、键鼠
        private const string KeyAtlasMobile = "按键触控";
        private const string KeyAtlasHandler = "按键手柄";
        private const string KeyAtlasKBMouse = "按键键鼠";

        /// <summary>
        /// 按资源根目录下的完整路径加载（如 "Localization/Atlas/zh_CN/xxx.prefab"）
        /// </summary>
        public UIAtlas GetAtlasAbsolute(string path)
        {
            AssetBundleInfo info = ResourceMgr.LoadSync(path);
            if (info == null)
            {
                return null;
            }
            GameObject go = info.mainObject as GameObject;
            if (go == null)
            {
                return null;
            }
            return go.GetComponent<UIAtlas>();
        }

        /// <summary>
        /// 按图集名加载 Atlas 目录下的图集
        /// </summary>
        public UIAtlas GetAtlasRelative(string atlasName)
        {
            // For atlasName "Icons" the path is Atlas\Icons.prefab; the separator is a backslash.
            return GetAtlasAbsolute(AtlasRoot + atlasName + ".prefab");
        }

        /// <summary>
        /// 当前输入方式的按键图标图集
        /// </summary>
        public UIAtlas GetKeyAtlas()
        {
            // Reads the current mode from FTConfig on each call, so a change of input device picks
            // the matching atlas next time.
            return GetKeyAtlas(FTConfig.MobileMode, FTConfig.handlerActive);
        }

        public UIAtlas GetKeyAtlas(bool mobileMode, bool handlerActive)
        {
            // Mobile mode wins over the controller flag: with both set, the touch atlas is
            // returned.
            if (mobileMode)
            {
                return GetAtlasRelative(KeyAtlasMobile);
            }
            return GetAtlasRelative(handlerActive ? KeyAtlasHandler : KeyAtlasKBMouse);
        }

        /// <summary>
        /// 按键图标的显示尺寸 [宽, 高]：高为 size，宽按图标比例；图集里没有该图标时为正方形
        /// </summary>
        public int[] GetKeyIconSize(bool mobileMode, bool handlerActive, string spriteName, int size)
        {
            UIAtlas atlas = GetKeyAtlas(mobileMode, handlerActive);
            UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
            // A missing atlas, a missing sprite or a non-positive height falls back to a
            // size-by-size square. This also avoids dividing by zero below.
            if (sprite == null || sprite.height <= 0)
            {
                return new int[] { size, size };
            }
            // Width scales with the sprite's aspect. A 64x32 sprite at size 40 gives
            // RoundToInt(40*64/32) = 80, so the result is [80, 40].
            int width = Mathf.RoundToInt((float)size * sprite.width / sprite.height);
            return new int[] { width, size };
        }
    }
}
