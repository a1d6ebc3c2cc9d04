/*
 * A knife object that plays the motion matching its knife type, counts its lifetime each frame
 * and, once liveTime is exceeded, reports its knifeInfo to the FuYe instance and destroys itself.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class FuYeKnifeObject : ObjectCharacter
    {
        public FuYeKnifeInfo knifeInfo;//浮叶刀信息
        public float liveTime;
        public Enemy enemy;

        private FuYe fuYe;
        private bool recycleFlag;
        private float timeCount;

        protected override void OnAwake()
        {
            objectId = EObjectId.浮叶刀;
            base.OnAwake();
            // The cast requires the player's ShiLing to be a FuYe.
            fuYe = (FuYe)PlayerService.Instance.ShiLing;
        }

        protected override void OnStart()
        {
            base.OnStart();
           // The numeric value of knifeType is reused directly as the motion.
           PlayMotion((EMotion)knifeInfo.knifeType);
        }

        protected override void OnUpdate()
        {
            // recycleFlag stops Disappear from running again in the frames before Destroy takes
            // effect.
            if (!recycleFlag)
            {
                if (timeCount > liveTime)
                {
                    Disappear();
                }
                // Counting happens after the check, so removal comes on the first frame after
                // timeCount exceeds liveTime.
                timeCount += Time.deltaTime;
            }
        }

        public void Disappear()
        {
            recycleFlag = true;
            fuYe.KnifeDisappear(knifeInfo);
            GameObject.Destroy(gameObject);
        }
    }
}
