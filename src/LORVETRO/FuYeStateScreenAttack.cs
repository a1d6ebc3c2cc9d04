/*
 * Screen-wide attack state for FuYe. OnStart hides the knife and resets the counters, and OnMotion
 * plays the idle clip for the facing and activates a cached circle effect that follows the model
 * center. Each frame, MyUpdate fires Attack whenever timeCount passes the skill cooldown, and goes
 * to Idle after that attack if allowEnd is set. Separately, it heals the hero by a share of FuYe's
 * max HP every intervalTime. Attack damages every enemy whose position is in camera view, gives
 * each one a knife, and flashes an effect at a random visible point.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

namespace LORVETRO
{
    public class FuYeStateScreenAttack : ShiLingStateCombat
    {
        /// <summary>
        /// Checked only right after an attack fires, so setting it ends the state at the next
        /// cooldown tick rather than at once.
        /// </summary>
        public bool allowEnd;

        FuYe fuYe;
        GameObject hpEffectGo;
        GameObject circleEffect;
        /// <summary>
        /// Seconds since the last heal. It is reset in OnStart and after each heal, and is kept
        /// apart from the base timeCount that paces the attacks.
        /// </summary>
        float hpTimeCount;
        
        /// <summary>
        /// FuYeKnife3 skill data, read once in the constructor and attached to every knife handed
        /// to enemies in Attack.
        /// </summary>
        PlayerSkill knifeAttackSkill;

        public FuYeStateScreenAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            fuYe = (FuYe)character;
            knifeAttackSkill = (PlayerSkill)fuYe.GetAttackData(ERoleState.FuYeKnife3);
        }

        public override void OnStart()
        {
            base.OnStart();
            allowEnd = false;
            hpTimeCount = 0;

            // 忿业刀隐藏
            fuYe.FuYeKnife.Display(false);
        }

        public override void OnStop()
        {
            base.OnStop();
            if (circleEffect)
            {
                circleEffect.SetActive(false);
            }
            // hpEffectGo is cleared so the next run fetches and attaches the heal effect again;
            // circleEffect is only deactivated because OnMotion fetches it anew.
            if (hpEffectGo)
            {
                hpEffectGo.SetActive(false);
                hpEffectGo = null;
            }

            // 忿业刀显示
            fuYe.FuYeKnife.Display();
        }

        public override void OnMotion()
        {
            Vector2 offset = Vector2.zero;
            EMotion motion = EMotion.None;
            // The angle is in degrees, with 向右 as 0 and 向上 as 90; for example, 上左 gives 135 and 下右
            // gives 315. Horizontal facings also shift the effect 0.4 units toward the side being
            // faced.
            float angle = 0;
            switch (shiLing.currentDirection)
            {
                case EDirection.上左:
                    angle += 135;
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.上右:
                    angle += 45;
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.下左:
                    angle += 225;
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.下右:
                    angle += 315;
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.向上:
                    angle += 90;
                    motion = EMotion.正上闲置;
                    break;
                case EDirection.向下:
                    angle += 270;
                    motion = EMotion.正下闲置;
                    break;
                case EDirection.向左:
                    angle += 180;
                    offset = new Vector2(-0.4f, 0);
                    motion = EMotion.左右闲置;
                    break;
                case EDirection.向右:
                    offset = new Vector2(0.4f, 0);
                    motion = EMotion.左右闲置;
                    break;
            }
            if (motion != EMotion.None)
            {
                shiLing.PlayMotion(motion);
            }

            // 演出
            circleEffect = GoCacheService.Instance.FuYeTimeStop;
            circleEffect.SetActive(true);
            circleEffect.transform.GetComponent<FuYeNeed>().angle = angle;
            // 跟随
            var comp = circleEffect.transform.GetOrAddComponent<FollowTarget>();
            comp.Init(shiLing.modelCenter, offset);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            // The comparison is strict, and timeCount restarts at 0. With a cooldownDuration of
            // 1.5, the attack fires on the first frame past 1.5, and any time beyond the threshold
            // is dropped.
            if (timeCount > attackData.cooldownDuration)
            {
                timeCount = 0;
                Attack();
                if (allowEnd)
                {
                    Idle();
                }
            }

            hpTimeCount += Time.deltaTime;
            if (hpTimeCount > attackData.intervalTime)
            {
                hpTimeCount = 0;
                // The heal rounds up: max HP 1000 with hpRate 0.0125 gives 12.5, which becomes 13.
                // Any positive max HP and rate therefore heal at least 1.
                int addHp = Mathf.CeilToInt(fuYe.GetMaxHp() * attackData.hpRate);
                Hero hero = PlayerService.Instance.Hero;
                // The follow effect is fetched only when AddHP returns true and none is active
                // yet; it then stays on across later heals until OnStop.
                if (hero.AddHP(addHp, fuYe))
                {
                    if (hpEffectGo == null)
                    {
                        hpEffectGo = GoCacheService.Instance.HPIncreaseContinued;
                        var comp = hpEffectGo.transform.GetOrAddComponent<FollowTarget>();
                        comp.Init(hero.modelCenter, Vector3.zero);
                        hpEffectGo.SetActive(true);
                    }
                }
            }
        }

        public void Attack()
        {
            // 攻击范围内的敌人
            var characters = new List<Character>();

            foreach (Enemy enemy in EnemyService.Instance.enemyList)
            {
                // Only the enemy's transform position is tested against the view.
                if (GameFacade.GetCameraMgr().IsInView(enemy.transform.position))
                {
                    characters.Add(enemy);

                    FuYeKnifeInfo info = fuYe.GetKnife();
                    info.skillData = knifeAttackSkill;
                    enemy.enemyHead.SetKnife(info);
                }
            }

            AttackParam attackParam = new AttackParam();
            attackParam.damageTime = ((PlayerSkill)attackData).damageTime;
            attackParam.attackBuff = CaculateAttackBuff();

            // AttackHarm is still called when no enemy is in view, in which case it receives an
            // empty list.
            roleCharacter.AttackHarm(characters, attackParam);
            // 画面攻击演出
            GameObject go = GoCacheService.Instance.EffectTimeStopExtraAttack;
            Vector3 toPos = GameFacade.GetCameraMgr().RadomWordPosInView();
            go.transform.position = toPos;
            // The integer overload of Random.Range excludes its maximum, so the rotation is a
            // whole number from -180 to 179 degrees.
            go.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-180, 180));
            go.SetActive(true);
        }
    }
}
