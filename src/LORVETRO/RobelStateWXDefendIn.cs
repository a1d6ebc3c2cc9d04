/*
 * Starts Robel's defend stance. OnStart turns toward the attack target before base setup, plays a
 * sound and fires the 罗贝尔开始进入防御 murmur condition. OnMotion plays the diagonal skill-1 animation,
 * and when it finishes NextState moves to the 防御维持 state.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class RobelStateWXDefendIn : RobelStateCombat
    {
        public RobelStateWXDefendIn(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            FaceAttackTarget();
            base.OnStart();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Robert_W1_1, 1, false, EAudioType.音效);
            // 罗贝尔开始进入防御
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.罗贝尔开始进入防御);
        }

        public override void OnMotion()
        {
            // Straight facings leave None and nothing is played.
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

        public override void NextState()
        {
            // Chains to 防御维持 rather than returning to idle, so the stance continues after this
            // entry animation.
            roleCharacter.SetSequentState(ERoleState.防御维持);
        }
    }
}
