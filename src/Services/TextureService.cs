/*
 * Loads Texture2D assets through ResourceMgr, either by a full resource path or by a path relative
 * to the Texture folder.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 贴图加载，路径带扩展名（如 "Texture\\物品图标\\1.png"）
    /// </summary>
    public class TextureService : Singleton<TextureService>
    {
        private const string TextureRoot = "Texture\\";

        /// <summary>
        /// 按资源根目录下的完整路径加载
        /// </summary>
        public Texture2D LoadTextureAbsolute(string path)
        {
            AssetBundleInfo info = ResourceMgr.LoadSync(path);
            if (info == null)
            {
                return null;
            }
            // The as cast yields null when the main asset is not a Texture2D, so callers get null
            // for both kinds of failure.
            return info.mainObject as Texture2D;
        }

        /// <summary>
        /// 按 Texture 目录下的相对路径加载
        /// </summary>
        public Texture2D LoadTextureRelative(string path)
        {
            return LoadTextureAbsolute(TextureRoot + path);
        }
    }
}
