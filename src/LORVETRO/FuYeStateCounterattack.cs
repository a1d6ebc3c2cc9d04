/*
 * State whose OnParam takes a Character and, when it is an enemy, stuns it with ERoleState.眩晕 for
 * a time drawn from the attack data; stop is set either way.
 */
namespace LORVETRO
{
   public class FuYeStateCounterattack : FuYeStateConcurrent
   {
      public FuYeStateCounterattack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
         this.OnParam = (data) =>
         {
            Character target = (Character)data[0];
            if (target != null && FTHelper.IsEnemy(target.CharacterId))
            {
               // Stun time is harmTime plus the strengthen bonus when this state has one, e.g. 2 +
               // 0.5 gives 2.5.
               float time = this.attackData.harmTime;    //伤害时间


               SkillStrengthen strengthen = this.fuYe.info.skill.GetStrengthen((int)this.currentState);
               if (strengthen != null)
               {
                  time += strengthen.GetStrengthenValue1();
               }

               ((Enemy)target).SetSequentState(ERoleState.眩晕, time);
            }

            this.stop = true;
         };
      }
   }
}
