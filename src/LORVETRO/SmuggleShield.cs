/*
 * Shield enemy whose frontal blocks change hit handling. HandleDefend reports the hit direction,
 * and for 正面 hits it plays a block sound, shows a 叮 head word and, half the time, a tongue-out
 * expression. CalculateToughness and CalculateDef then add beAttackedData's bonuses on top of the
 * base results, for frontal hits only.
 */
using UnityEngine;

namespace LORVETRO
{
    //游戏内盾男
    public class SmuggleShield : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.8f, 0);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new SmuggleShieldStateIdle(this, state);

                case ERoleState.技能2:
                    return new SmuggleShieldStateSkill2(this, state);
            }

            return base.CreateSequentState(state);
        }

        protected override BeAttackedDirection HandleDefend(Character attacker)
        {
            BeAttackedDirection beAttackedDirection = base.HandleDefend(attacker);
            if (beAttackedDirection == BeAttackedDirection.正面)
            {
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.盾男正面防御音效, 1.0f, false, EAudioType.音效);

                HeadWord(EHeadWord.叮, GetTipPos() + new Vector3(0.3f, 0, 0), 0.2f);

                // Integer Random.Range excludes 100, so the values 0 to 49 give a 50% chance.
                if (Random.Range(0, 100) < 50)
                {
                    ShowExpress(ECharacterExpress.鬼脸吐舌头);
                }
            }

            return beAttackedDirection;
        }

        protected override void CalculateToughness(BeAttackParam beAttackParam)
        {
            base.CalculateToughness(beAttackParam);

            if (beAttackParam.beAttackedDirection == BeAttackedDirection.正面)
            {
                // Runs after the base calculation, so the bonus stacks on whatever the base
                // produced.
                beAttackParam.toughnessIncrease += beAttackedData.toughnessIncrease;
            }
        }

        protected override void CalculateDef(BeAttackParam beAttackParam)
        {
            base.CalculateDef(beAttackParam);

            if (beAttackParam.beAttackedDirection == BeAttackedDirection.正面)
            {
                beAttackParam.defIncrease += beAttackedData.defIncrease;
            }
        }
    }
}
