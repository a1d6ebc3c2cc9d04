/*
 * Follows a transform through its FollowTransform base but skips the whole Update while
 * FTConfig.stopTimeFlag is set. It does not skip when Init was given ignoreTimeStop = true.
 */
using UnityEngine;

namespace LORVETRO
{
    //static FollowTarget:服从于目标坐标
    public class FollowTarget : FollowTransform
    {
        bool ignoreTimeStop;

        public void Init(Transform target, Vector3 offset, bool ignoreTimeStop)
        {
            this.ignoreTimeStop = ignoreTimeStop;
            base.Init(target, offset);
        }

        override protected void Update()
        {
            if (!ignoreTimeStop)
                if (FTConfig.stopTimeFlag)
                    return;
            base.Update();
        }
    }
}
