/*
 * Keeps the model's name hang point on top of its bounding box. Begin looks the hang point up on
 * the skeleton, and TickMove, called each frame, places it. Reset drops it, so TickMove does
 * nothing until Begin runs again.
 */
using UnityEngine;

namespace Stars
{
    // 头顶名字挂点的跟随：每帧把模型的名字挂点放到模型包围盒的顶上
    public class STTransformMove
    {
        // 名字挂点
        private const string NameHangPoint = "HH_Name";

        private readonly STModel mModel;
        private Transform mTrans;

        public STTransformMove(STModel model)
        {
            mModel = model;
        }

        public void Begin()
        {
            mTrans = mModel.GetSkeletonTransform(NameHangPoint);
        }

        public void TickMove()
        {
            Transform modelTrans = mModel.ModelTransform;
            if (null == mTrans || null == modelTrans || null == mModel.AABBInfo)
            {
                return;
            }
            // The offset runs along the model's own up axis, so a tilted model still has the point
            // above it. For an upright model at (0,0,0) with Height 2, the point goes to (0,2,0).
            mTrans.position = modelTrans.position + modelTrans.up * mModel.AABBInfo.Height;
        }

        public void Reset()
        {
            mTrans = null;
        }
    }
}
