/*
 * Dash attack of a knife enemy. When combat is enabled it dashes to the front of its target and
 * plays an attack sound. Hits are resolved by StateDashAttack, and each player struck also
 * receives a 中毒 buff. OnMotion and DashAttackMotion supply the 技能3 and 技能2 clips for diagonal
 * facings only.
 */
using Stars;
using System.Collections.Generic;

namespace LORVETRO
{
    public class GangsterKnifeStateAttack : StateDashAttack
    {
        public GangsterKnifeStateAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        protected override string GetCustomStateName()
        {
            // Formats currentState through the RoleStateGangsterKnife enum, so the reported name
            // is that enum's member with the same numeric value.
            return ((RoleStateGangsterKnife)currentState).ToString();
        }

        public override void EnableCombat(bool flag)
        {
            // Only the enabling call acts; EnableCombat(false) does nothing here.
            if (flag)
            {
                DashToTargetFront();
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.走私犯_技能3声);
            }
        }
        protected override void HandleHarm(List<Character> hitTargetList)
        {
            // Base harm runs first. Poison is then added only to targets that FTHelper.IsPlayer
            // accepts, with this enemy as the buff's source; other characters in the list take
            // harm only.
            base.HandleHarm(hitTargetList);
            for (int i = 0; i < hitTargetList.Count; i++)
            {
                if (FTHelper.IsPlayer(hitTargetList[i].CharacterId))
                {
                    ((Player)hitTargetList[i]).AddBuff(EBuff.中毒, roleCharacter);
                }
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Directions other than the four diagonals leave None, here and in DashAttackMotion,
            // so no clip plays.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        protected override void DashAttackMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
