/*
 * Drives a thrown dart that flies to a target point, damages players near it every half second,
 * and flies back to its shooter when its lifetime runs out. While time is stopped, hits on the
 * dart are counted. Once the count reaches its limit, the dart stops doing damage and flies off in
 * the direction it was hit from. Shooting must be called first, because it sets the shooter, the
 * speed, the lifetime and the damage that OnUpdate and ToTarget read later. Every flight ends by
 * deactivating the object, and OnActive resets the counters for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 羚羊射出的飞镖
    /// </summary>
    public class AntelopeDart : PropCharacter
    {

        #region 参数
        /// <summary>
        /// Child node "箭头", found in OnAwake, which is hidden on each activation and shown once the
        /// dart has been hit enough times.
        /// </summary>
        GameObject arrowGo;
        AntelopeGirl shooter;

        /// <summary>
        /// Units per second that ToTarget moves the dart, taken from the skill's propSpeed in
        /// Shooting.
        /// </summary>
        float moveSpeed;
        /// <summary>
        /// Seconds gathered toward the next damage check, counted only while time is not stopped.
        /// </summary>
        float harmInterval;
        /// <summary>
        /// Number of hits, taken while time is stopped, that send the dart off; at 4, the fourth
        /// hit does it.
        /// </summary>
        int beAttackMax = 4;
        int beAttackCount;
        /// <summary>
        /// Unit vector from the last attacker toward the dart, set on the hit that reaches
        /// beAttackMax.
        /// </summary>
        Vector3 reAttackDirection;
        /// <summary>
        /// Set so the deflected flight starts only once, even though OnUpdate keeps seeing the
        /// count at or above the limit every frame.
        /// </summary>
        bool reAttackFlag;
        /// <summary>
        /// Set so the return flight to the shooter starts only once after the lifetime runs out.
        /// </summary>
        bool returnFlag;
        float hitRadius = 2f;
        #endregion

        #region 生命周期
        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
            hasShadow = true;
            shadowScale = 2f;
        }
        protected override void OnAwake()
        {
            base.OnAwake();
            arrowGo = FTHelper.FindChildNode(model, "箭头").gameObject;
        }

        protected override void OnUpdate()
        {
            // A dart whose shooter has died is hidden at once, before any movement or damage this
            // frame.
            if (shooter.isDead)
            {
                gameObject.SetActive(false);
                return;
            }
            base.OnUpdate();
            if (liveTimeCount > 0)
            {
                // Once the dart has been sent off, the whole damage branch below is skipped, so a
                // deflected dart no longer hurts players.
                if (beAttackCount >= beAttackMax)
                {
                    // 重定向飞镖攻击
                    if (!reAttackFlag)
                    {
                        reAttackFlag = true;
                        // The deflected target is a point 20 units from the dart along the hit
                        // direction; for a direction of (1,0,0) at (3,0,0) it flies to (23,0,0)
                        // and then hides.
                        var reAttackPos = transform.position + reAttackDirection * 20;
                        StartCoroutine(ToTarget(reAttackPos, true));
                    }
                }
                else
                {
                    // The return target is the shooter's position at this moment, so a shooter
                    // that moves afterwards is not followed.
                    if (liveTimeCount > liveTime && !returnFlag)
                    {
                        returnFlag = true;
                        StartCoroutine(ToTarget(shooter.transform.position, true));
                    }

                    // 伤害飞镖
                    var toCheck = false;
                    if (!FTConfig.stopTimeFlag)
                        harmInterval += Time.deltaTime;
                    // With the 0.5 s threshold, players inside the radius are damaged about twice
                    // a second no matter the frame rate; the counter resets to zero instead of
                    // subtracting, so the time left over past 0.5 s is dropped.
                    if (harmInterval > 0.5f)
                    {
                        harmInterval = 0;
                        toCheck = true;
                    }
                    if (toCheck)
                    {
                        // Every role tagged "PlayerBody" within hitRadius takes the attack value
                        // that Shooting stored in targetBeAttackParam.
                        var rolesInOval = FTGraphic.GetRolesInOval(transform.position, hitRadius, "PlayerBody");
                        if (rolesInOval.Count > 0)
                        {
                            foreach (var item in rolesInOval)
                            {
                                ((Player)item).DirectHarm(targetBeAttackParam.attackValue, this);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnActive()
        {
            base.OnActive();
            // Clears all per-flight state so a pooled dart that is reactivated does not keep the
            // previous flight's hit count or flags.
            harmInterval = 0;
            beAttackCount = 0;
            reAttackFlag = false;
            returnFlag = false;
            arrowGo.SetActive(false);
        }

        #endregion

        #region 发射角色
        /// <summary>
        /// Stores the shooter and the skill's stay time, speed and damage, then starts the outbound
        /// flight; the flight does not hide the dart when it arrives.
        /// </summary>
        public void Shooting(AntelopeGirl _shooter, Vector3 targetPos, EnemySkill enemySkill, BeAttackParam _beAttackParam)
        {
            shooter = _shooter;
            liveTime = enemySkill.stayTime;
            moveSpeed = enemySkill.propSpeed;
            targetBeAttackParam = _beAttackParam;
            StartCoroutine(ToTarget(targetPos));
        }

        /// <summary>
        /// Moves toward targetPos at moveSpeed each frame until within 0.01 units. It does not move
        /// while time is stopped, and when hideFlag is set it deactivates the object on arrival.
        /// </summary>
        IEnumerator ToTarget(Vector3 targetPos, bool hideFlag = false)
        {
            // Sets the animator's "EMotion" integer to 1 at the start of every flight.
            animator.SetInteger("EMotion", 1);
            var Distance = Vector3.Distance(targetPos, transform.position);
            while (Distance > 0.01f)
            {
                yield return null;
                if (!FTConfig.stopTimeFlag)
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * moveSpeed);
                    Distance = Vector3.Distance(targetPos, transform.position);
                }
            }
            if (hideFlag)
                gameObject.SetActive(false);
        }

        #endregion

        #region BeAtt 受击-反弹飞镖
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // Hits count only while time is stopped; at other times the dart ignores attacks.
            if (FTConfig.stopTimeFlag)
            {
                beAttackCount++;
                // 被攻击4次时，反弹飞镖
                if (beAttackCount >= beAttackMax)
                {
                    // The direction points from the attacker through the dart, so the dart flies
                    // away from whoever landed the last hit.
                    reAttackDirection = (transform.position - beAttackParam.attacker.transform.position).normalized;
                    arrowGo.SetActive(true);
                    arrowGo.transform.rotation = Quaternion.Euler(reAttackDirection);
                }
            }
        }

        #endregion

        /// <summary>
        /// Left empty so touching a character does nothing; damage is dealt only by the timed
        /// radius check in OnUpdate.
        /// </summary>
        public override void DifferentCamp(Character character)
        {
        }

        public override void Other(string tag, Transform obj)
        {
        }
    }
}
