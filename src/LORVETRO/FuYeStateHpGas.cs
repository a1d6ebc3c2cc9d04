/*
 * State that, on start, heals the Hero by a share of FuYe's maximum HP, attaches the HP gas effect
 * to the Hero's centre, and stops at once.
 */
using UnityEngine;

namespace LORVETRO
{
   public class FuYeStateHpGas : FuYeStateConcurrent
   {
      public FuYeStateHpGas(RoleCharacter character, ERoleState roleState) : base(character, roleState)
      {
      }

      public override void OnStart()
      {
         base.OnStart();

         float value = this.attackData.hpIncrease;    //气血比例

         SkillStrengthen strengthen = this.fuYe.info.skill.GetStrengthen((int)this.currentState);
         if (strengthen != null)
         {
            value += strengthen.GetStrengthenValue1();
         }

         Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
         // The ratio is hpIncrease plus any strengthen bonus, and the result is rounded up: max HP
         // 333 with ratio 0.1 gives 33.3, so 34.
         int add = Mathf.CeilToInt(this.fuYe.GetMaxHp() * value);
         hero.AddHP(add, this.fuYe);

         GameObject go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.HPGas;
         go.SetActive(true);
         go.transform.GetOrAddComponent<FollowTarget>().Init(hero.modelCenter, Vector3.zero);

         this.stop = true;
      }
   }
}
