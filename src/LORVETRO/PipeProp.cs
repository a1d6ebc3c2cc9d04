/*
 * An enemy prop thrown in a straight line. Throw sets its live time, an idle motion chosen by
 * direction, and its rigidbody velocity; on contact, only players are passed on to the base
 * handling.
 */
using UnityEngine;

namespace LORVETRO
{
    //Boss道具
    public class PipeProp : PropCharacter
    {
        //属性
        protected override void SetParam()
        {
            base.SetParam();

            roleTag = FTString.Tag_Enemy; //敌人
        }

        //初始化
        protected override void OnAwake()
        {
            base.OnAwake();

            autoDestroy = true;
        }

        //扔出
        public void Throw(float trackAngle, float speed, float time, BeAttackParam _beAttackParam)
        {
            liveTime = time;
            targetBeAttackParam = _beAttackParam;
            // Negative angles wrap into 0 to 360; e.g. -90 becomes 270, which is at least 180 and
            // picks 道具静止右, while 45 picks 道具静止左.
            trackAngle = (trackAngle + 360f) % 360f;
            int motionInt = trackAngle < 180f ? (int)EMotion.道具静止左 : (int)EMotion.道具静止右;
            PlayMotion((EMotion)motionInt);
            angleSpeed = Quaternion.Euler(0, 0, trackAngle) * Vector3.right * speed;
            propRigidbody.velocity = angleSpeed;
        }

        //不同阵营
        public override void DifferentCamp(Character character)
        {
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                base.DifferentCamp(character);
            }
        }
    }
}
