/*
 * MantaHuman thunder strike. On hit it places the MapThunder2 warning effect at the target
 * position and the AttackThunder effect one unit above it, then calls ChangeMapMotion. It attaches
 * a RangeAttack carrying this attack's harm to the AttackThunder object. OnStart plays a sound,
 * and OnMotion picks 斜上技能1 or 斜下技能1 by facing.
 */
using UnityEngine;
namespace LORVETRO
{
    public class MantaHumanStateThunderAttack : MantaHumanStateCombat
    {
        public MantaHumanStateThunderAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            // MapThunder2 预警特效
            GameObject mapThunder = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MapThunder2;
            // GetTargetPos returns a nullable position; .Value here and below needs a target to
            // exist.
            mapThunder.transform.position = mantaHuman.GetTargetPos().Value;
            mapThunder.SetActive(true);
            // AttackThunder 攻击特效
            GameObject attackThunder = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AttackThunder;
            // The attack effect sits one unit higher on y than the warning effect.
            attackThunder.transform.position = mantaHuman.GetTargetPos().Value + new Vector3(0, 1, 0);
            attackThunder.SetActive(true);

            mantaHuman.ChangeMapMotion();

            // 直接生成攻击范围，根据停留时间的参数来消失
            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            // Harm is computed once from attackBuff and beAttackedMove and handed to the
            // RangeAttack component on the attack effect.
            BeAttackParam beAttackParam = mantaHuman.CalculateHarm(attackParam);
            attackThunder.transform.GetOrAddComponent<RangeAttack>().Init(beAttackParam, true);
            return false;
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(577u, 1f, false, EAudioType.音效);
        }
        /// <summary>
        /// Directions outside the four diagonals play nothing.
        /// </summary>
        public override void OnMotion()
        {
            // 播放表现动作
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
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
