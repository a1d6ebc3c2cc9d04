// 巨鼠技能1
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Mouse dash. OnStart measures how far the dash may go and turns that into a per-second
    /// velocity. EnableCombat holds the charge for attackDelay before hits are enabled. OnSkill
    /// moves the mouse each frame, hitting each character at most once. OnStop records on the Enemy
    /// whether anything was hit.
    /// </summary>
    public class MouseStateSkill1 : EnemyStateSkill1
    {
        /// <summary>
        /// Velocity in units per second toward the dash end point; it is only set when the dash
        /// distance is at least 0.1.
        /// </summary>
        Vector3 angleMove;
        /// <summary>
        /// CharacterIds already hit in this dash; cleared in OnStart.
        /// </summary>
        private HashSet<int> hitCharacterSet = new HashSet<int>();
        public MouseStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnStart()
        {
            base.OnStart();
            hitCharacterSet.Clear();
            Vector3 startPos = roleCharacter.transform.position;
            // 准备期间通过试探向量确认可以飞多远（这样可以避免穿过连续障碍导致的bug）
            float distance = FTGraphic.GetDistanceThroughable(roleCharacter, (Vector2)startPos, attackData.attackRangeA, attackAngle);
            // 冲撞距离为0时不生效
            if (distance < 0.1f)
            {
                // A dash shorter than 0.1 goes straight to Idle without setting angleMove or
                // playing the sound.
                Idle();
                return;
            }
            Vector3 dir = (Quaternion.Euler(0, 0, this.attackAngle) * Vector2.right).normalized;
            Vector3 endPos = startPos + dir * distance;
            // Dividing by attackDuration makes the dash finish in that time; distance 6 and
            // attackDuration 0.5 give 12 units per second.
            angleMove = (endPos - startPos) / attackData.attackDuration;

            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(536u, 1f, false, EAudioType.音效);
        }
        public override void OnStop()
        {
            base.OnStop();
            // 如果命中数量大于0，说明命中过，否则为false
            ((Enemy)roleCharacter).lastHitFlag = hitCharacterSet.Count > 0;
        }
        /// <summary>
        /// Turning combat on is replaced by DashDelay and HandleChart(false), without calling the
        /// base, so hits start only after attackDelay. Turning it off still goes through the base.
        /// </summary>
        public override void EnableCombat(bool flag)
        {
            // FT 冲撞前摇期间需要静滞，不用显示碰撞盒
            if (flag)
            {
                roleCharacter.StartCoroutine(DashDelay());
                // 关闭ui工具
                HandleChart(false);
                return;
            }
            base.EnableCombat(flag);
        }
        /// <summary>
        /// 冲撞前摇
        /// </summary>
        /// <returns></returns>
        private IEnumerator DashDelay()
        {
            // 此时如果已经播放到振动的部分，表现要停下来
            roleCharacter.roleAnima2D.PauseMotion();
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(attackData.attackDelay);
            // 表现继续
            roleCharacter.roleAnima2D.ResumeMotion();
            // 攻击判定开启
            enableCombat = true;
        }

        public override void OnSkill()
        {
            //移动位置（受技能参数影响）
            base.OnSkill();
            // 存在时间超过动作时间则闲置
            if (skillTimeCount <= attackData.attackDuration)
            {
                // 移动部分结合障碍物体计算，保证不会穿墙
                Vector3 posOri = roleCharacter.transform.position;
                // This frame's step is velocity times deltaTime; 12 units/s over 0.02 s moves
                // 0.24.
                Vector3 posNew = posOri + angleMove * Time.deltaTime;
                // If the map blocks the step, the mouse stays put and goes Idle.
                bool fail = FTGraphic.CheckMapRangeBlock(roleCharacter, posOri, posNew);
                if (!fail)
                {
                    float collideRange = Vector3.Distance(posOri, posNew);
                    // Targets are searched along the attack angle for just this frame's step
                    // length, so each frame covers exactly the path it moves over.
                    List<Character> list = roleCharacter.RayGroupAtkRange(attackData, attackAngle, roleCharacter.transform.position, collideRange);
                    if (list != null)
                    {
                        List<Character> temp = new List<Character>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Characters already in hitCharacterSet are skipped, so each one is
                            // harmed at most once per dash.
                            if (!hitCharacterSet.Contains(list[i].CharacterId))
                            {
                                // 增加shield命中检查,如果被盾挡住则闲置
                                if (list[i].CharacterId == 1 && ((Sid)list[i]).ShieldAttacker(roleCharacter) == true)
                                {
                                    // When the character with id 1 blocks with its shield, the
                                    // dash ends before any harm this frame. Others already
                                    // collected into temp are not harmed, and the mouse does not
                                    // move.
                                    Idle();
                                    return;
                                }

                                hitCharacterSet.Add(list[i].CharacterId);
                                temp.Add(list[i]);
                            }
                        }
                        AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                        // AttackHarm gets only new targets; temp can be empty when everyone found
                        // was already hit.
                        roleCharacter.AttackHarm(temp, attackParam);
                    }
                    // The mouse moves only after harm is applied, and only when the step was not
                    // blocked.
                    roleCharacter.transform.position = posNew;
                }
                else
                {
                    Idle();
                }
            }
            else
            {
                // Once skillTimeCount exceeds attackDuration the dash ends in Idle.
                Idle();
            }
        }
    }
}
