/*
 * State whose OnParam takes an Enemy and spawns a dust explosion at its centre. It shakes the
 * Hero's screen and damages every enemy inside an oval of the computed range, optionally blinding
 * them, then sets stop.
 */
namespace LORVETRO
{
   using UnityEngine;
   using System.Collections.Generic;

   public class FuYeStateDustExplode : FuYeStateConcurrent
   {
      public FuYeStateDustExplode(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
         this.OnParam = (data) =>
         {
            Enemy enemy = (Enemy)data[0];

            // Range is explodeRange plus any strengthen bonus, e.g. 3 + 1 gives 4.
            float range = this.attackData.explodeRange;    //范围

            SkillStrengthen strengthen = this.fuYe.info.skill.GetStrengthen((int)this.currentState);
            if (strengthen != null)
            {
               range += strengthen.GetStrengthenValue1();
            }

            Vector3 center = enemy.modelCenter.position;
            GameObject go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DustExplode;
            go.SetActive(true);
            go.transform.position = center;
            // The particle is sized by range / 3, so range 4 gives about 1.33.
            go.transform.GetOrAddComponent<ParticleSize>().Init(range / 3f);
            Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.VibrateScreen(Vector3.down * 1f);

            // Targets are roles tagged Enemy inside the oval around the hit enemy's centre; if
            // none are found, no damage is dealt.
            List<RoleCharacter> targets = FTGraphic.GetRolesInOval(center, range, "Enemy");
            if (targets.Count > 0)
            {
               AttackParam attackParam = new AttackParam(this.attackData.attackBuff);
               this.roleCharacter.AttackHarm(targets, attackParam);

               // Blind is added only when FuYe's CheckAttack for 奉烨技能3 passes, and each target is
               // cast to Enemy for it.
               if (this.fuYe.CheckAttack(ERoleState.奉烨技能3))
               {
                  foreach (Enemy item in targets)
                  {
                     item.AddBuff(EBuff.致盲, this.roleCharacter);
                     item.ShowExpress(ECharacterExpress.被致盲);
                  }
               }
            }

            this.stop = true;
         };
      }
   }
}
