/*
 * State whose OnParam takes an Enemy as its first argument, gives it the 致盲 buff credited to the
 * owning character, shows the 被致盲 expression, then sets stop.
 */
namespace LORVETRO
{
   public class FuYeStateBlind : FuYeStateConcurrent
   {
      public FuYeStateBlind(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
         this.OnParam = (data) =>
         {
            Enemy enemy = (Enemy)data[0];

            enemy.AddBuff(EBuff.致盲, this.roleCharacter);
            enemy.ShowExpress(ECharacterExpress.被致盲);

            this.stop = true;
         };
      }
   }
}
