/*
 * Parry state the sword-man enters when attacked. The attacker is taken from the first state
 * parameter. On start it shows a 叮 head word slightly right of the tip position, plays a sound,
 * and fires the parry murmur condition once per state object. It plays a hit-reaction motion and
 * returns to idle once more than 0.5 s have passed in the state.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士遭受攻击时使用状态（招架）
    /// </summary>
    public class SwordmanStateZhaoJia : SwordmanStateCombat
    {
        private Character attacker;
        /// <summary>
        /// Stays true for the lifetime of this state object, so the murmur condition is hit on the
        /// first parry only.
        /// </summary>
        private bool murmurChecked;
        public SwordmanStateZhaoJia(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            OnParam = data =>
            {
                // The first element of the parameter array must be a Character, or the cast
                // throws.
                attacker = (Character) data[0];
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            // Offset 0.3 units to the right of the tip position; 0.2 is passed as the head word's
            // last argument.
            roleCharacter.HeadWord(EHeadWord.叮, roleCharacter.GetTipPos() + new Vector3(0.3f, 0f, 0f), 0.2f);
            AudioSystem.Get().PlayClipByVolumePercent(534u, 1.0f);
            if (!murmurChecked)
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.雇佣剑客招架成功);
                murmurChecked = true;
            }
        }

        // 动作控制
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上受击;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下受击;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // timeCount is checked after base.MyUpdate; at exactly 0.5 the state keeps waiting.
            if (timeCount > 0.5f)
            {
                Idle();
            }
        }
    }
}
