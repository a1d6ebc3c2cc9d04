/*
 * Drops a stone where the target stood when the state began. OnStart fixes the spot 0.25 above the
 * attack target. The hit activates a cached stone there, stores it on the boss as lastStone and
 * initializes it with the attack data cast to EnemySkill.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 释放石头
    /// </summary>
    public class MantaBossStateStone : MantaBossStateCombat
    {
        private Vector3 stonePos;
        public MantaBossStateStone(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            GameObject go = GoCacheService.Instance.MantaStone;
            go.SetActive(true);
            go.transform.position = stonePos;
            mantaBoss.lastStone = go.GetComponent<Stone>();
            mantaBoss.lastStone.Init(mantaBoss, (EnemySkill)attackData);
            return false;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The spot is captured at start, not at hit time, so the stone lands where the player
            // was; ATKTarget must be non-null here.
            stonePos = mantaBoss.ATKTarget.transform.position + new Vector3(0, 0.25f, 0);
            AudioSystem.Get().PlayClipByVolumePercent(574, 1f);
        }
        public override void OnMotion()
        {
            mantaBoss.PlayMotion(EMotion.斜下技能2);
        }
    }
}
