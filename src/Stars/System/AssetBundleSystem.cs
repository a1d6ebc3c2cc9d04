/*
 * Subsystem whose init only fires the stored callback. The callback has to be set before init
 * runs, because this class invokes it nowhere else.
 */
using System;

namespace Stars
{
    // 资源包系统：资源经 ResourceMgr 从 Resources 读取，无需下载或读取包清单，init 即完成并回调
    public class AssetBundleSystem : IGameSubSystem
    {
        public delegate void LoadAssetCompleteHandler(AssetBundleInfo info);

        private Action initCallback_;

        public void setInitCallback(Action callback)
        {
            initCallback_ = callback;
        }

        public void init()
        {
            if (initCallback_ != null)
            {
                initCallback_();
            }
        }
    }
}
