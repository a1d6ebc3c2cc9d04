/*
 * A concurrent HongLian state that acts when OnParam is fired with an enemy and a base harm. It
 * plays an explosion, turns on the sprite's hologram effect, deals direct damage scaled by the
 * skill rate, stuns the enemy for harmTime and deletes buff 13u from it. MyUpdate stops the state
 * 0.5 s later. OnStop then turns the hologram off and grants 急速齿轮 if that ornament is equipped.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateBaoJun : HongLianStateConcurrent
    {
        private _2dxFX_Hologram hologram2;

        public HongLianStateBaoJun(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            OnParam = args =>
            {
                var target = (Enemy)args[0];
                // args[1] must be a boxed float; a boxed int or double would fail to unbox.
                var harm = (float)args[1];
                hongLian.FaceToCharacter(target);
                var explodeEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeBaoJun;
                explodeEffect.transform.position = roleCharacter.modelCenter.position;
                explodeEffect.SetActive(true);
                hologram2 = roleCharacter.roleAnima2D.mainSprite.transform.GetComponent<_2dxFX_Hologram>();
                hologram2.enabled = true;
                var rate = attackData.attackBuff;
                var skillStrengthen = hongLian.info.skill.GetStrengthen((int)currentState);
                if (skillStrengthen != null)
                {
                    rate += skillStrengthen.GetStrengthenValue1();
                }

                // Example: harm 100 with attackBuff 1.5 and a strengthen value of 0.5 gives rate 2
                // and 200 damage. Mathf.RoundToInt rounds halves to even.
                var hurt = Mathf.RoundToInt(harm * rate);
                target.DirectHarm(hurt, hongLian);
                target.SetSequentState(ERoleState.眩晕, attackData.harmTime);
                target.info.DeleteBuff(13u, target);
            };
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHongLian)currentState).ToString();
        }

        public override void OnStop()
        {
            base.OnStop();
            // hologram2 is assigned only in OnParam, so OnParam must have run before the state
            // stops.
            hologram2.enabled = false;
            var chara = (HongLian)roleCharacter;
            var ornament = chara.info.ornament.GetOrnamentById(EItemId.急速齿轮);
            if (ornament != null)
            {
                chara.AddBuff(EBuff.急速齿轮, chara, 1);
            }
        }

        public override void MyUpdate()
        {
            // stop is set before base.MyUpdate, so StateConcurrent.MyUpdate calls OnStop in the
            // same frame. timeCount is cleared for the next activation.
            if (timeCount > 0.5f)
            {
                timeCount = 0;
                stop = true;
            }

            base.MyUpdate();
        }
    }
}
