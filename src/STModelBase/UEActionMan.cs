/*
 * Holds its model and acts only through the model's Skeleton. Destroy stops every clip on the
 * skeleton's Animation, and DoChangeHanger resets the skeleton's animation. Both do nothing while
 * the model has no skeleton.
 */
using UnityEngine;

namespace Stars
{
    // 模型的动作管理：动作播在骨骼的 Animation 上；挂件换了挂点后重置动画，让新挂件跟上当前姿势
    public class UEActionMan
    {
        private readonly STModel mModel;

        public UEActionMan(STModel model)
        {
            mModel = model;
        }

        // 动作管理器本身没有要复制的数据
        internal bool CloneData(UEActionMan man)
        {
            // Succeeds for any non-null source; a null source reports a failed copy.
            return null != man;
        }

        // 停止骨骼上的全部动作
        internal void Destroy()
        {
            if (null == mModel.Skeleton)
            {
                return;
            }
            Animation anim = mModel.Skeleton.GetSkeletonAnimation();
            if (null != anim)
            {
                anim.Stop();
            }
        }

        internal void DoChangeHanger()
        {
            if (null != mModel.Skeleton)
            {
                mModel.Skeleton.ResetAnimation();
            }
        }
    }
}
