/*
 * Runs the floating knife's attack. OnParam supplies the FuYeKnifeInfo for the throw, and OnMotion
 * picks a skill animation from the current facing. HandleHit launches the knife from the pooled
 * arrow object, and a second knife too when the scatter skill is learned. ResetBackTime starts a
 * short countdown that blocks NextState; MyUpdate counts it down and calls Idle when it runs out.
 * OnParam must have run before HandleHit, because HandleHit writes into knifeInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞刀-攻击状态
    /// </summary>
    public class FuYeKnifeStateAttack : StateCombat
    {
        /// <summary>
        /// HandleHit sets this after throwing and OnStart clears it, so it tells whether this
        /// attack has already thrown.
        /// </summary>
        public bool hasShooting = false;

        private FuYeKnife fuYeKnife;

        private FuYeKnifeInfo knifeInfo;
        /// <summary>
        /// Seconds left before the state returns to idle; zero means no countdown is running.
        /// </summary>
        private float backTime = 0f;

        public FuYeKnifeStateAttack(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            fuYeKnife = (FuYeKnife)character;
            // Only the first array element is read, and it must be a FuYeKnifeInfo or the cast
            // throws.
            OnParam = data =>
            {
                knifeInfo = (FuYeKnifeInfo)data[0];
            };
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateFuYeKnife)currentState).ToString() ?? "";
        }

        public override void OnStart()
        {
            base.OnStart();
            backTime = 0f;
            hasShooting = false;
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Any direction not listed leaves motion as None, and then nothing is played.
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
                roleCharacter.PlayMotion(motion);
            }
        }

        public override bool HandleHit()
        {
            FuYe fuYe = fuYeKnife.fuYe;
            // The knife's start point is 浮叶's own position, but the arrow object is placed at the
            // knife model's roleAnima2D position.
            knifeInfo.posStart = fuYe.transform.position;
            Vector3 fuYeUpperArmWorldPos = fuYeKnife.transform.position;
            Vector3 fuYeForearmWorldPos = fuYeKnife.roleAnima2D.transform.position;
            Shooting(fuYeForearmWorldPos, knifeInfo);

            // 散射技能：增加一个散射飞刀
            if (fuYe.info.skill.GetSkillLevel(ERoleState.浮叶飞刀散射) > 0)
            {
                // The extra knife goes to the first enemy in the returned list that is not 浮叶's
                // attack target, aimed from the knife's transform to that enemy's center. Only one
                // extra knife is thrown.
                System.Collections.Generic.List<DistanceEnemy> enemyList
                   = EnemyService.Instance.GetSortedDistanceEnemyList(knifeInfo.posStart);

                if (enemyList.Count > 1)
                {
                    foreach (var d in enemyList)
                    {
                        if (d.enemy != fuYe.ATKTarget)
                        {
                            FuYeKnifeInfo ki = fuYe.GetKnife();
                            ki.skillData = knifeInfo.skillData;
                            ki.shootingAngle = FTGraphic.LineToStartXAngle(fuYeUpperArmWorldPos, d.enemy.GetCenterPos());
                            ki.posStart = knifeInfo.posStart;
                            Shooting(fuYeForearmWorldPos, ki);
                            break;
                        }
                    }
                }
                else
                {
                    // With one or no enemy, the same knifeInfo is thrown a second time 0.1 seconds
                    // later, on a coroutine owned by the knife character.
                    fuYeKnife.StartCoroutine(ShootingDelay(fuYeForearmWorldPos, knifeInfo));
                }
            }

            hasShooting = true;

            return false;
        }

        public override void NextState()
        {
            // NextState is held back while the back timer is counting.
            if (backTime == 0f)
            {
                base.NextState();
            }
        }



        public void ResetBackTime()
        {
            // Four frames' worth of seconds: at a frame rate of 30 this is about 0.133 s.
            backTime = 4f / FTConfig.FrameRate;
        }

        /// <summary>
        /// 发射飞刀
        /// </summary>
        /// <param name="posArrow"></param>
        public void Shooting(Vector3 posArrow, FuYeKnifeInfo shootingKnifeInfo)
        {
            // Takes the pooled arrow object, moves it to posArrow and adds FuYeKnifeArrow if
            // missing before handing over the knife data.
            var item = GoCacheService.Instance.FuYeAttackArrow;
            item.transform.position = posArrow;
            var arrow = item.transform.GetOrAddComponent<FuYeKnifeArrow>();

            arrow.Shooting(shootingKnifeInfo);
        }

        /// <summary>
        /// 延时0.1s发射飞刀
        /// </summary>
        /// <param name="posArrow"></param>
        private IEnumerator ShootingDelay(Vector3 posArrow, FuYeKnifeInfo shootingKnifeInfo)
        {
            yield return new WaitForSeconds(0.1f);
            Shooting(posArrow, shootingKnifeInfo);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            if (backTime != 0f)
            {
                // When the timer goes below zero it is set to zero and Idle is called; the
                // countdown uses Time.deltaTime.
                if (backTime < 0f)
                {
                    backTime = 0;
                    Idle();
                }
                backTime -= Time.deltaTime;
            }
        }
    }
}
