/*
 * Performs a straight dash strike. On start the character faces its target (unless time is
 * stopped), becomes invincible with a trigger collider, and shows a charge effect and a random
 * sound. EnableCombat measures how far the character can pass along attackAngle, up to
 * attackData.dashDistance. It gives up to Idle if that is under 0.1; otherwise it starts a
 * coroutine that moves at 20 units per second. Each frame's step sweeps a box and harms each
 * character once per dash. A blocked step idles where the character stands, and a full dash snaps
 * to the end point. OnStop restores the collider and invincibility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateFeiNiao : ShiLingStateCombat
    {
        /// <summary>
        /// Twice the collider radius: the width of the box swept each frame.
        /// </summary>
        private float attackWidth;
        private float moveTime;
        private float dashDistance;
        /// <summary>
        /// A velocity in units per second, not an angle.
        /// </summary>
        private Vector3 angleMove;
        /// <summary>
        /// Dash speed in units per second.
        /// </summary>
        private const float moveSpeed = 20;
        /// <summary>
        /// CharacterIds already harmed in this dash. It is cleared in OnStart so each target is hit
        /// at most once per use.
        /// </summary>
        private HashSet<int> hitCharacterSet = new HashSet<int>();

        public HongLianStateFeiNiao(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            attackWidth = character.GetColliderRadius(false) * 2;
        }
        public override void OnStart()
        {
            if (!FTConfig.stopTimeFlag)
            {
                FaceAttackTarget();
            }
            base.OnStart();
            hitCharacterSet.Clear();
            shiLing.SetInvincible(true);
            shiLing.TriggerCollider(true);

            GameObject go = GoCacheService.Instance.AttackFeiNiaoCharge;
            go.transform.position = shiLing.GetCenterPos();
            go.SetActive(true);

            if(!FTConfig.IsMovieRunning)
            {
                uint audioId;
                // The integer Random.Range excludes its maximum, so this yields 526 or 527.
                audioId = (uint)Random.Range(526, 528);
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(audioId, 1, false);
            }
        }
        public override void OnStop()
        {
            base.OnStop();
            shiLing.TriggerCollider(false);
            shiLing.SetInvincible(false);
        }
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上技能1;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                shiLing.PlayMotion(motion);
            }   
        }

        public override void EnableCombat(bool flag = true)
        {
            if (flag)
            {
                Vector3 posStart = shiLing.transform.position;
                dashDistance = FTGraphic.GetDistanceThroughable(shiLing, posStart, attackData.dashDistance, attackAngle);
                // Under 0.1 units there is no dash and no visual; the state idles.
                if (dashDistance < 0.1f)
                {
                    Idle();
                    return;
                }

                Vector3 offset = (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized;
                Vector3 posEnd = posStart + offset * dashDistance;

                // For example, a 4-unit dash gives moveTime 0.2 s, and angleMove is the unit
                // direction times 20.
                moveTime = dashDistance / moveSpeed;
                angleMove = (posEnd - posStart) / moveTime;

                //显示 
                GameObject goAni = GoCacheService.Instance.AttackFeiNiao;
                goAni.transform.position = shiLing.GetCenterPos();
                goAni.transform.localEulerAngles = new Vector3(0f, 0f, attackAngle);
                goAni.GetComponent<FeiniaoNeed>().Init(dashDistance);
                goAni.SetActive(true);

                shiLing.HeadWord(EHeadWord.咻);

                shiLing.StartCoroutine(IEDash(posEnd));
            }
        }

        private System.Collections.IEnumerator IEDash(Vector3 targetPos)
        {
            float dashTime = 0;
            bool hasBlock = false;
            while (dashTime < moveTime)
            {
                // The coroutine yields first, so the first step happens on the next frame.
                yield return null;
                dashTime += Time.deltaTime;
                Vector3 oldPos = shiLing.transform.position;
                Vector3 newPos = oldPos + angleMove * Time.deltaTime;

                // A blocked segment ends the dash before any harm or movement for that segment.
                if (!FTGraphic.CheckMapRangeBlock(shiLing, oldPos, newPos))
                {
                    float attackRange = Vector3.Distance(oldPos, newPos);
                    // The box starts at oldPos and is as long as this frame's step.
                    List<Character> targetList = shiLing.RayBoxAtk(attackRange, attackWidth, attackAngle, oldPos);
                    if (targetList != null)
                    {
                        List<Character> harmTargetList = new List<Character>();
                        for (int i = 0; i < targetList.Count; ++i)
                        {
                            // Characters that stay in the path over several frames are filtered
                            // out after their first hit.
                            if (!hitCharacterSet.Contains(targetList[i].CharacterId))
                            {
                                hitCharacterSet.Add(targetList[i].CharacterId);
                                harmTargetList.Add(targetList[i]);
                            }
                        }
                        if (harmTargetList.Count > 0)
                        {
                            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove, EBeAttackEffect.飞鸟);
                            shiLing.AttackHarm(harmTargetList, attackParam);
                        }
                    }
                    // Position advances only after the segment it covered has been checked for
                    // hits.
                    shiLing.transform.position = newPos;
                }
                else//阻挡移动终止
                {
                    hasBlock = true;
                    break;
                }
            }
            // A finished dash snaps to targetPos. The last frame can overshoot because the loop
            // only ends once dashTime reaches moveTime.
            if (hasBlock)
            {
                Idle();
            }
            else
            {
                shiLing.transform.position = targetPos;
            }
        }
        public override bool HandleHit()
        {
            // Without at least level 1 of this skill on 红莲, the hit is not handled.
            if (sceneProxy.GetPlayerInfo(EPlayerId.红莲).skill.GetSkillLevel(this.currentState) < 1)
            {
                return false;
            }
            return base.HandleHit();
        }
        protected override List<Character> GetHitTargetList()
        {
            // Hit targets are everything within hitRange in a full circle around the character.
            return shiLing.RayCircleAtk(attackData.hitRange, 360, attackAngle, shiLing.transform.position);
        }

        protected override float CaculateAttackBuff()
        {
            return attackData.harmRate;
        }
    }
}
