/*
 * Strikes lightning where the target stood when the state began. OnStart records that position,
 * and on hit a thunder effect appears 0.5 above it with a range attack carrying damage computed at
 * that moment.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 释放雷电
    /// </summary>
    public class MantaBossStateThunder : MantaBossStateCombat
    {
        private Vector3 stonePos;
        public MantaBossStateThunder(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            GameObject go = GoCacheService.Instance.MapThunder1;
            go.transform.position = stonePos + new Vector3(0, 0.5f, 0);
            go.SetActive(true);
            AttackParam param = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            BeAttackParam beParam = mantaBoss.CalculateHarm(param);
            go.transform.GetOrAddComponent<RangeAttack>().Init(beParam, true);
            return false;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Read without a null check, so ATKTarget must be set when this state starts; later
            // movement by the target does not change the strike point.
            stonePos = mantaBoss.ATKTarget.transform.position;
        }

        public override void OnMotion()
        {
            mantaBoss.PlayMotion(EMotion.斜下技能1);
        }
    }
}
