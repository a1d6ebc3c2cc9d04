/*
 * Each time this object is enabled, restarts every UITweener on it that is not active and enabled,
 * resetting it to its start and playing it forward.
 */
using UnityEngine;

namespace LORVETRO {
    public class TweenReplayer : MonoBehaviour {

        //组件是关闭状态，但因为TweenReplayer脚本可以启动，所以可实现 “挂着关掉的组件 -> 启动父物体 -> 播放动画”
        void OnEnable() {
            UITweener[] tweeners = GetComponents<UITweener>();
            foreach (var tweener in tweeners) {
                if (!tweener.isActiveAndEnabled) {
                    //重置到开头
                    tweener.ResetToBeginning();
                    //播放动画
                    tweener.PlayForward();
                }
            }
        }
    }
}
