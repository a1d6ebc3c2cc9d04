/*
 * Dashes toward the attack target through StateDashAttack at speed 30, even during time stop. When
 * time is stopped, OnStart picks a target in this order: a random entry of the last attack
 * targets, then the current target, then the nearest enemy. It idles if none of them is alive. The
 * dash shows the same effect as the other dash strike, and DashAttackMotion harms only the current
 * target and releases passives. OnParam lets a caller switch off the 鹰眼 passive for this use.
 */
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    public class HongLianStateFeiYan : StateDashAttack
    {
        /// <summary>
        /// Set true on each start. A one-element bool payload through OnParam can clear it.
        /// </summary>
        private bool allowFire;
        private HongLian hongLian;
        private float attackWidth;
        private HashSet<int> hitCharacterSet = new HashSet<int>();
        /// <summary>
        /// Built once per start from attackData and reused for every hit.
        /// </summary>
        private AttackParam attackParam;

        public HongLianStateFeiYan(RoleCharacter character, ERoleState roleState) : base(character, roleState) 
        {
            hongLian = (HongLian)character;
            dashSpeed = 30;
            ignoreStopTime = true;
            attackWidth = character.GetColliderRadius(false) * 2;
            // The AI attack range minus 0.5, so an attackRange of 2 gives 1.5.
            frontLen = hongLian.aiPolicy.attackRange - 0.5f;
            OnParam = (data) =>
            {
                // Only a payload of exactly one element is read, and that element is cast to bool.
                if (data != null && data.Length == 1)
                {
                    allowFire = (bool)data[0];
                }
            };
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHongLian)this.currentState).ToString();
        }

        public override void EnableCombat(bool flag = true)
        {
            if (flag)
            {
                DashToTargetFront();

                //显示
                GameObject goAni = GoCacheService.Instance.AttackFeiNiao;
                goAni.transform.position = hongLian.GetCenterPos();
                goAni.transform.localEulerAngles = new Vector3(0f, 0f, attackAngle);
                // The effect is sized with dashDistance after DashToTargetFront has run.
                goAni.GetComponent<FeiniaoNeed>().Init(dashDistance);
                goAni.SetActive(true);

                hongLian.HeadWord(EHeadWord.咻);
            }
        }

        public override void OnStart()
        {
            if (FTConfig.stopTimeFlag)//强行更改目标逻辑
            {
                Character target = null;
                List<Character> lastSkillTarget = hongLian.lastATKTarget;
                if (lastSkillTarget != null && lastSkillTarget.Count > 0)
                {
                    target = lastSkillTarget[0];
                    int lastSkillTargetCount = lastSkillTarget.Count;
                    // A single entry is used as is; with several entries any index can be drawn,
                    // because the integer maximum is exclusive.
                    if (lastSkillTargetCount > 1)
                    {
                        target = lastSkillTarget[Random.Range(0, lastSkillTargetCount)];
                    }
                }

                // Each fallback is tried only when the previous choice is missing or dead.
                if (target == null || target.isDead)
                {
                    target = hongLian.ATKTarget;
                }
                if (target == null || target.isDead)
                {
                    target = Stars.SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(hongLian.transform);
                }
                if (target == null || target.isDead)
                {
                    // With no living target the state idles and returns before base.OnStart, so no
                    // invincibility or effects are applied.
                    Idle();
                    return;
                }
                // The target is set before base.OnStart so the dash uses it.
                hongLian.ChangeATKTarget(target, true);
            }
            base.OnStart();
            allowFire = true;
            hitCharacterSet.Clear();
            hongLian.SetInvincible(true);
            hongLian.TriggerCollider(true);
            attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove, EBeAttackEffect.飞鸟);

            GameObject go = GoCacheService.Instance.AttackFeiNiaoCharge;
            go.transform.position = hongLian.GetCenterPos();
            go.SetActive(true);

            if (!FTConfig.IsMovieRunning)
            {
                uint audioId;
                audioId = (uint)Random.Range(526, 528);
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(audioId, 1, false);
            }
        }
        public override void OnStop()
        {
            base.OnStop();
            hongLian.TriggerCollider(false);
            hongLian.SetInvincible(false);
            // During time stop, stopping also hides the indicator and sends a skill-focus
            // notification with None and an empty string.
            if (FTConfig.stopTimeFlag)//scene2 强行更改目标逻辑
            {
                this.HideIndicator();
                Stars.Game.Get().SendNotification(StarNotificationName.CV_SKILL_FOCUS, new object[] { ESkillButtonType.None, string.Empty });
            }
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
                hongLian.PlayMotion(motion);
            }
        }

        protected override void DashAttackMotion()
        {
            // 鹰眼 is released even when there is no living target. Harm and 觅食 need a living
            // ATKTarget.
            if (allowFire)
            {
                hongLian.ReleasePassive((ERoleState)RoleStateHongLian.鹰眼);
            }

            if (hongLian.ATKTarget == null || hongLian.ATKTarget.isDead)
            {
                return;
            }
            hongLian.AttackHarm(new List<Character> { hongLian.ATKTarget }, attackParam);
            hongLian.ReleasePassive((ERoleState)RoleStateHongLian.觅食);
        }

        protected override List<Character> GetHitTargetList()
        {
            return hongLian.RayCircleAtk(attackData.hitRange, 360, attackAngle, hongLian.transform.position);
        }
        protected override float CaculateAttackBuff()
        {
            return attackData.harmRate;
        }
    }
}
