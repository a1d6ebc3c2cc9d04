/*
 * Spiral stone placed by an attacker's skill. Init computes hit data from the attacker, plays
 * Run01, and places an unattached SkillRange marker of radius hitRange at the stone. Once the
 * stone has lived more than one second, OnUpdate hides the marker and damages players in hitRange.
 * Explode plays Runoff and a sound, then hits players and enemies in explodeRange; the 曼塔 role is
 * sent into a state instead of being damaged. Trigger contacts neither damage nor remove the
 * stone, and autoDestroy is never set here, so it has no timed expiry.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 帕尔的螺旋石
    /// </summary>
    public class Stone : PropCharacter
    {
        private int stoneIndex;
        /// <summary>
        /// Shared across all Stone instances and incremented in each Awake, so the first stone
        /// created gets index 1, the next 2, and so on.
        /// </summary>
        static int stoneCount = 1;
        RoleCharacter attacker;
        BeAttackParam beAttackParam;
        EnemySkill enemySkill;
        SkillRange skillRange;
        float hitRange, explodeRange;

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            stoneIndex = stoneCount;
            stoneCount++;
        }

        protected override void OnDeactive()
        {
            // Only the marker is hidden; the base velocity reset and PropService removal are not
            // run in this override.
            if (skillRange != null)
            {
                skillRange.Deactive();
            }
        }

        public void DestroySelf(bool setActive = true)
        {
            // Passing false leaves the stone active and does nothing.
            if (setActive)
                gameObject.SetActive(false);
        }

        public void Init(RoleCharacter attacker, EnemySkill enemySkill)
        {
            this.attacker = attacker;
            this.enemySkill = enemySkill;
            liveTime = enemySkill.stayTime;
            // A single CalculateHarm result is reused for every character this stone hits or
            // explodes on.
            AttackParam attackParam = new AttackParam(enemySkill.attackBuff, 0);
            this.beAttackParam = attacker.CalculateHarm(attackParam);

            //播放动画
            animator.SetInteger("EMotion", (int)EMotion.Run01);
            hitRange = enemySkill.hitRange;
            explodeRange = enemySkill.explodeRange;
            //创建技能区
            var skillRangeGo = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetSkillRange(attacker.CharacterId);
            skillRangeGo.name = attacker.CharacterName + "技能区";
            //不黏着角色
            skillRange = skillRangeGo.GetComponent<SkillRange>();
            // The marker uses the stone's position at Init time and does not follow it afterwards.
            skillRange.Init(transform.position, enemySkill.hitRange);
            skillRange.Show();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // liveTimeCount pauses during time stop. The marker's active state limits this to
            // firing while the marker is still shown.
            if (skillRange.gameObject.activeSelf && liveTimeCount > 1)
            {
                skillRange.Deactive();
                HandleHit();
            }

        }

        void HandleHit()
        {
            // Only characters under the Player tag are checked, within hitRange.
            var characters = FTGraphic.GetCharactersInOval(transform.position, hitRange, "Player");//要排除点中自己
            if (characters.Count > 0)
            {
                foreach (var character in characters)
                    character.BeATK(beAttackParam);
            }
        }

        public void Explode()
        {
            animator.SetInteger("EMotion", (int)EMotion.Runoff);
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.螺旋石爆炸, 1, false, EAudioType.音效);
            // Unlike the timed hit, the explosion reaches both Player and Enemy tags within
            // explodeRange.
            var characters = FTGraphic.GetCharactersInOval(transform.position, explodeRange, "Player", "Enemy");//要排除点中自己
            if (characters.Count > 0)
            {
                foreach (var character in characters)
                {
                    if (character.CharacterId == (int)ERoleId.曼塔)
                    {
                        ((MantaBoss)character).SetSequentState(ERoleState.连续技_曼塔_石头);
                    }
                    else
                    {
                        character.BeATK(beAttackParam);
                    }
                }
            }
            // The marker is hidden even if the timed hit has already hidden it.
            skillRange.Deactive();
        }

        public override void DifferentCamp(Character character)
        {
            //阻止伤害到怪
        }

        public override void Other(string tag, Transform obj)
        {
            //墙壁不消失
        }
    }
}
