/*
 * Dart throw for AntelopeGirl. At the hit frame it turns toward its attack target and fires a
 * pooled AntelopeDart from the sprite's assistant point toward the target's centre, carrying the
 * skill's harm and beAttackedMove.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class AntelopeGirlStateSkill1 : EnemyStateSkill1
    {
        public AntelopeGirlStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(586);
        }

        public override bool HandleHit()
        {
            // ATKTarget must be set, because it is read twice: once for facing and once for the
            // aim point.
            roleCharacter.FaceToCharacter(roleCharacter.ATKTarget);
            //end 创建镖
            var attack = (EnemySkill)attackData;
            var effect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AntelopeDart;
            effect.SetActive(true);
            effect.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();

            // The aim point is taken once, at release, and handed to Shooting.
            var target = roleCharacter.ATKTarget.GetCenterPos();
            var beAttack = new BeAttackParam(roleCharacter, attack.harm, attack.beAttackedMove);
            effect.GetComponent<AntelopeDart>().Shooting((AntelopeGirl)roleCharacter, target, attack, beAttack);
            return false;
        }
    }
}
