/*
 * Player idle state. In the sitting posture it turns the trigger collider on for the state's
 * lifetime. While the player stands still, it counts down the laceration buff and removes it after
 * the configured interval.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 主角-idle状态
    /// </summary>
    public class PlayerStateIdle : StateIdle
    {
        private Player player;

        /// <summary>
        /// 状态开始时的骑乘姿态
        /// </summary>
        private EModelPosture postureStart;

        /// <summary>
        /// 流血间隔
        /// </summary>
        private float intervalLaceration;

        /// <summary>
        /// Not reset in OnStart, so idle time gathered before leaving carries into the next idle
        /// while the buff lasts.
        /// </summary>
        private float buffTimeCount = 0f;

        public PlayerStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            intervalLaceration = Stars.SingletonMonoBehaviour<TableService>.Instance.GetLacerationInterval();
            player = (Player)character;
        }

        public override void OnStart()
        {
            base.OnStart();
            postureStart = player.modelPosture;

            // 坐姿：冻结时启动碰撞体
            if (postureStart == EModelPosture.坐姿)
            {
                player.TriggerCollider(true);
            }
        }

        public override void OnStop()
        {
            base.OnStop();

            // 坐姿：解冻时关闭碰撞体
            if (postureStart == EModelPosture.坐姿)
            {
                player.TriggerCollider(false);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            // Without info there is nothing to check.
            if (player.info == null)
            {
                return;
            }

            BuffInfo laceration = player.info.GetBuff(EBuff.裂伤);
            if (laceration != null)
            {
                buffTimeCount += Time.deltaTime;
                // With a 2 s interval, two seconds of idling remove the buff.
                if (buffTimeCount > intervalLaceration)
                {
                    buffTimeCount = 0f;
                    player.info.DeleteBuff(laceration, player);
                }

            }
            else
            {
                // Without the buff the count starts over.
                buffTimeCount = 0f;
            }

        }

    }
}
