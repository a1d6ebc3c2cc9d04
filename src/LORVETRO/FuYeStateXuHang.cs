/*
 * State that, on start, sends the CV_KE_ADD notification carrying number plus any strengthen
 * bonus, e.g. 1 + 0.5 sends 1.5, and sets stop at once.
 */
namespace LORVETRO
{
   public class FuYeStateXuHang : FuYeStateConcurrent
   {
      public FuYeStateXuHang(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
      }

      public override void OnStart()
      {
         base.OnStart();

         float value = this.attackData.number;    //增加功法蕴

         SkillStrengthen strengthen = this.fuYe.info.skill.GetStrengthen((int)this.currentState);
         if (strengthen != null)
         {
            value += strengthen.GetStrengthenValue1();
         }

         Stars.Game.Get().SendNotification("CV_KE_ADD", value);

         this.stop = true;
      }
   }
}
