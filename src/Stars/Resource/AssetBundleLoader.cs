/*
 * Holds the requested path and its resolved asset info for a load started through
 * ResourceMgr.LoadAsync.
 */
namespace Stars
{
    // 异步加载的句柄
    public class AssetBundleLoader
    {
        private readonly string path_;
        private readonly AssetBundleInfo info_;

        public AssetBundleLoader(string path, AssetBundleInfo info)
        {
            path_ = path;
            info_ = info;
        }
    }
}
