/*
 * A slap state. On start the character faces the hero, shows 啪, plays a sound, triggers a dialogue
 * murmur and makes the hero invincible for 1. After a timeCount of 0.5 it deals 1 direct harm to
 * the hero, turns both characters, puts the hero into 被攻击 with a 0.3 push, and returns to Idle.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateSlap : StateSequent
    {
        public ToriStateSlap(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateShiLing)currentState).ToString() ?? "";
        }
        public override void OnStart()
        {
            base.OnStart();
            Hero hero = PlayerService.Instance.Hero;

            roleCharacter.FaceToCharacter(hero);
            roleCharacter.HeadWord(EHeadWord.啪);
            AudioSystem.Get().PlayClipByVolumePercent(425u,
                1f, false, EAudioType.音效, 0f);
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉呼巴掌);
            hero.AutoInvincible(1f);
        }
        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.托莉打人, 1f);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > 0.5f)
            {
                timeCount = 0;
                Hero hero = PlayerService.Instance.Hero;
                // A fixed harm of 1, independent of any attack data.
                int harm = 1;
                hero.DirectHarm(harm, this.roleCharacter);
                hero.SetDirection(EDirection.下左);
                // A push of 0.3 away from this character, marked 正面. The hero's own 被攻击 state
                // consumes it.
                BeAttackParam seqState = new BeAttackParam(roleCharacter, 0.3f, BeAttackedDirection.正面, true);
                hero.SetSequentState(ERoleState.被攻击, seqState);

                roleCharacter.SetDirection(EDirection.下右);
                Idle();
            }
        }
    }
}
