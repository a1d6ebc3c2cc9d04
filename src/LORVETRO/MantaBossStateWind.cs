/*
 * Manta boss wind attack: OnStart plays a sound clip, HandleHit calls BounceOff, and OnMotion
 * always plays 斜下技能4 whatever the facing.
 */
using UnityEngine;
namespace LORVETRO
{
    public class MantaBossStateWind : MantaBossStateCombat
    {
        public MantaBossStateWind(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(572u, 1f, false, EAudioType.音效);
        }
        public override bool HandleHit()
        {
            // 弹飞角色
            BounceOff();
            return false;
        }
        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.斜下技能4);
        }
    }
}
