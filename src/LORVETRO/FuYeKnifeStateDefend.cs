/*
 * Runs the floating knife's defend skill. OnParam stores the caster's PlayerSkill, and OnStart
 * reads 浮叶's level for this state. On the hit frame HandleHit puts a timed shield on the hero, and
 * also on 浮叶 when that level is exactly 1.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞刀-防御状态
    /// </summary>
    public class FuYeKnifeStateDefend : StateCombat
    {
        private PlayerSkill toriSkillData;

        /// <summary>
        /// 技能施展者的技能等级
        /// </summary>
        private int skillLevel;

        public FuYeKnifeStateDefend(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            OnParam = data =>
            {
                toriSkillData = (PlayerSkill)data[0];
            };
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateFuYeKnife)currentState).ToString() ?? "";
        }

        public override void OnStart()
        {
            base.OnStart();
            var toriPlayer = sceneProxy.GetPlayerInfo(EPlayerId.浮叶);
            // This level is read once at start, so a level change during the state has no effect
            // until the next start.
            skillLevel = toriPlayer.skill.GetSkillLevel(currentState);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.浮叶飞刀待机, 1f);
        }

        public override bool HandleHit()
        {
            var toriPlayer = (FuYe)PlayerService.Instance.ShiLing;

            // The shield lasts liveTime plus strengthen 13's first value when present: liveTime 5
            // with a value of 2 gives 7 seconds.
            var shieldTime = toriSkillData.liveTime;
            var freeManySLandWDEffect = toriPlayer.info.skill.GetStrengthen(13);
            if (freeManySLandWDEffect != null)
            {
                shieldTime += freeManySLandWDEffect.GetStrengthenValue1();
            }

            AddShield(PlayerService.Instance.Hero, shieldTime);

            // Only level 1 also shields 浮叶 itself; any other level shields the hero alone.
            if (skillLevel == 1)
            {
                AddShield(toriPlayer, shieldTime);
            }
            return false;
        }

        private void AddShield(Player player, float liveTime)
        {
            // Reuses the pooled support effect and makes it follow the player's modelCenter with
            // no offset. The shield strength comes from the skill's number and hpRate.
            var wudun = GoCacheService.Instance.FuYeSupportDrop;
            wudun.SetActive(true);
            wudun.transform.GetOrAddComponent<FollowTarget>().Init(player.modelCenter, Vector3.zero);
            player.CreateFuYeShield(liveTime, toriSkillData.number, toriSkillData.hpRate);
        }
    }
}
