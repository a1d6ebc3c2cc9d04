/*
 * State that, on start, gives the Hero the 攻击强化 buff valued at attackBuff plus any strengthen
 * bonus, then stops straight away.
 */
namespace LORVETRO
{
   public class FuYeStateLock : FuYeStateConcurrent
   {
      public FuYeStateLock(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
      }

      public override void OnStart()
      {
         base.OnStart();

         float value = this.attackData.attackBuff;

         SkillStrengthen strengthen = this.fuYe.info.skill.GetStrengthen((int)this.currentState);
         if (strengthen != null)
         {
            value += strengthen.GetStrengthenValue1();
         }

         Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
         hero.AddBuff(EBuff.攻击强化, hero, 1, value);

         this.stop = true;
      }
   }
}
