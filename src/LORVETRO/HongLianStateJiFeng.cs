/*
 * Performs a multi-segment slash. OnStart sets the segment count to the base damageTime plus the
 * skill level and faces the target unless time is stopped. MotionEffect starts a coroutine that
 * spawns one slash effect every 0.1 s, picking between two child effects. HandleHarm applies a
 * single attack that carries the segment count. When the character is separated, its normal skill
 * supplies the attack data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateJiFeng : ShiLingStateCombat
    {
        /// <summary>
        /// For example, a base of 3 and skill level 2 give 5 segments.
        /// </summary>
        protected int damageTime;
        /// <summary>
        /// Index into effectIdArr of the last effect shown, or -1 for none.
        /// </summary>
        protected int lastJiFengEffect;
        /// <summary>
        /// Names of the child nodes inside the pooled effect.
        /// </summary>
        protected string[] effectIdArr = new string[] { "1", "2" };

        public HongLianStateJiFeng(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

        }

        protected override void SetAttackData()
        {
            if (shiLing.isSeparation)
            {
                attackData = shiLing.normalSkill;
                initAttackData = true;
            }
            else
            {
                base.SetAttackData();
            }
        }

        public override void OnStart()
        {
            int skillLevel = shiLing.info.skill.GetSkillLevel(this.currentState);
            int baseDamageTime = attackData.damageTime;
            damageTime = baseDamageTime + skillLevel;
            roleCharacter.LogDebug("疾风段数" + damageTime + "=基础段数" + baseDamageTime + "+强化段数" + skillLevel);

            if (!FTConfig.stopTimeFlag)
            {
                FaceAttackTarget();
            }
            base.OnStart();

            roleCharacter.HeadWord(EHeadWord.唰);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上技能4;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能4;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能4;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void MotionEffect()
        {
            roleCharacter.StartCoroutine(this.AttackEffect());
        }

        private System.Collections.IEnumerator AttackEffect()
        {
            lastJiFengEffect = -1;
            List<int> randomList = new List<int>();
            for (int i = 0; i < damageTime; ++i)
            {
                // The bag is refilled with {0,1} when empty, so each consecutive pair of segments
                // shows both effects in random order.
                if (randomList.Count == 0)
                {
                    randomList.AddRange(new int[] { 0, 1 });
                }
                int randomIndex = Random.Range(0, randomList.Count);
                lastJiFengEffect = randomList[randomIndex];
                randomList.Remove(lastJiFengEffect);
                this.CreateEffect(effectIdArr[lastJiFengEffect]);
                // With 5 segments, the last effect appears about 0.4 s after the first.
                yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitTime(0.1f);
            }
        }

        protected void CreateEffect(string effectIndex)
        {
            GameObject go = GoCacheService.Instance.AttackJiFeng;
            // All children are switched off first so that only the chosen one shows.
            FTHelper.InactiveChildren(go.transform);

            Transform child = FTHelper.FindChildNode(go, effectIndex);
            child.gameObject.SetActive(true);
            child.localScale = Vector3.one * 1.7f;

            go.transform.position = roleCharacter.GetCenterPos();
            // The effect is rotated to attackAngle + 180 and scaled by 1.7.
            go.transform.localEulerAngles = new Vector3(0, 0, attackAngle + 180);
            go.SetActive(true);

            uint audioId;
            // Picks one of 522 to 525; the maximum is exclusive.
            audioId = (uint)Random.Range(522, 526);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(audioId, 1, false);
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            //技能命中
            var attackParam = new AttackParam(damageTime, CaculateAttackBuff(), attackData.beAttackedMove, EBeAttackEffect.疾风);
            roleCharacter.AttackHarm(hitTargetList, attackParam);
        }
    }
}
