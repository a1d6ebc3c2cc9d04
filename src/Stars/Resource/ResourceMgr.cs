/*
 * Turns a project-style asset path into a Resources.Load call, picking the asset type from the
 * file extension. Each successful load is cached by the path exactly as given. GetGameObject and
 * LoadAsync both go through LoadSync, so they share that cache, and LoadAsync runs its callback
 * before it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Stars
{
    // 资源加载：路径（如 "Prefabs\\UI\\UIMain.prefab"）换成 Resources 路径（"Prefabs/UI/UIMain"），按扩展名决定资源类型
    public static class ResourceMgr
    {
        /// <summary>
        /// Keyed by the caller's original path, so "A\\b.prefab" and "A/b.prefab" become two
        /// entries for the same asset. Failed loads are not stored and are tried again on every
        /// call.
        /// </summary>
        private static readonly Dictionary<string, AssetBundleInfo> loaded_ = new Dictionary<string, AssetBundleInfo>();

        /// <summary>
        /// Looked up by the lower-cased extension including its dot. Any extension missing here
        /// loads as a plain UnityEngine.Object.
        /// </summary>
        private static readonly Dictionary<string, Type> typeByExtension_ = new Dictionary<string, Type>
        {
            { ".prefab", typeof(GameObject) },
            { ".wav", typeof(AudioClip) },
            { ".ogg", typeof(AudioClip) },
            { ".mp3", typeof(AudioClip) },
            { ".txt", typeof(TextAsset) },
            { ".bytes", typeof(TextAsset) },
            { ".png", typeof(Texture2D) },
            { ".jpg", typeof(Texture2D) },
            { ".mat", typeof(Material) },
            { ".ttf", typeof(Font) },
            { ".otf", typeof(Font) },
        };

        // 实例化预制体；parent 不为空时挂到其下（保持本地坐标），name 不为空时改名，active 为实例的激活状态
        public static GameObject GetGameObject(string path, Transform parent = null, string name = null, bool active = true)
        {
            AssetBundleInfo info = LoadSync(path);
            if (info == null)
            {
                return null;
            }
            GameObject go = info.Instantiate();
            if (go == null)
            {
                return null;
            }
            if (parent != null)
            {
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the new parent.
                go.transform.SetParent(parent, false);
            }
            if (name != null)
            {
                go.name = name;
            }
            go.SetActive(active);
            return go;
        }

        // 同步加载；资源不存在时返回 null
        public static AssetBundleInfo LoadSync(string path)
        {
            AssetBundleInfo info;
            if (loaded_.TryGetValue(path, out info))
            {
                return info;
            }

            string resPath = path.Replace('\\', '/');
            // Example: "Audio\\Bgm.OGG" becomes "Audio/Bgm.OGG" with extension ".ogg", so the type
            // is AudioClip and the path loaded is "Audio/Bgm".
            string extension = Path.GetExtension(resPath).ToLowerInvariant();
            Type type;
            if (!typeByExtension_.TryGetValue(extension, out type))
            {
                type = typeof(UnityEngine.Object);
            }
            // A path with no extension is passed to Resources.Load unchanged.
            if (extension.Length > 0)
            {
                resPath = resPath.Substring(0, resPath.Length - extension.Length);
            }

            UnityEngine.Object asset = Resources.Load(resPath, type);
            if (asset == null)
            {
                return null;
            }
            info = new AssetBundleInfo(path, asset);
            loaded_.Add(path, info);
            return info;
        }

        // 异步加载：资源来自 Resources，立即回调；资源不存在时回调的 mainObject 为 null
        public static AssetBundleLoader LoadAsync(string path, AssetBundleSystem.LoadAssetCompleteHandler callback)
        {
            AssetBundleInfo info = LoadSync(path);
            if (info == null)
            {
                // A placeholder, so the callback always receives an info. It is not cached, so a
                // later call tries the load again.
                info = new AssetBundleInfo(path, null);
            }
            AssetBundleLoader loader = new AssetBundleLoader(path, info);
            callback(info);
            return loader;
        }
    }
}
