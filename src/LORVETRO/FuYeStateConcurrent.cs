/*
 * Base for FuYe states: the constructor runs Init and keeps the owner cast to FuYe, throwing if it
 * is another type, and custom state names come from RoleStateFuYe.
 */
namespace LORVETRO
{
   public class FuYeStateConcurrent : StateConcurrent
   {
      protected FuYe fuYe;

      public FuYeStateConcurrent(RoleCharacter character, ERoleState roleState)
      {
         this.Init(character, roleState);
         this.fuYe = (FuYe)character;
      }

      protected override string GetCustomStateName()
      {
         return ((RoleStateFuYe)this.currentState).ToString();
      }
   }
}
