/*
 * Self-buff state of the knife enemy: its hit shows the 舔刀 expression and puts 中毒 on the enemy
 * itself, and its motion is the diagonal 技能1 clip.
 */
using Stars;

namespace LORVETRO
{
    public class GangsterKnifeStateLick : EnemyStateCombat
    {
        public GangsterKnifeStateLick(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGangsterKnife)currentState).ToString();
        }

        public override bool HandleHit()
        {
            // The enemy is both the target and the source of the buff. HandleHit returns false
            // without calling base.HandleHit.
            enemy.ShowExpress(ECharacterExpress.舔刀);
            enemy.AddBuff(EBuff.中毒, enemy);
            return false;
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                // Only diagonal facings play a clip; other directions leave None.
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
