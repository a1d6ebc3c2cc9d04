/*
 * Transformation state for the sword-man's second phase. On start it sets woodenChild, binds the
 * camera at index 0 to the sword-man and opens the curtain UI. On stop it refills HP and Ke,
 * clears woodenChild and invincibility, unbinds the camera and closes the curtain. Every
 * start-side change therefore has a matching undo on exit.
 */
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 二阶段变身使用状态
    /// </summary>
    public class SwordmanStateAttackPeriod2 : SwordmanStateCombat
    {
        public SwordmanStateAttackPeriod2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            swordMan.woodenChild = true;
            GameFacade.GetCameraMgr().SetBind(0, swordMan);
            UIService.Instance.OpenUI(UIName.UICurtain);
        }

        public override void OnStop()
        {
            base.OnStop();
            swordMan.FullHP();
            swordMan.FullKe();
            swordMan.woodenChild = false;
            swordMan.SetInvincible(false);
            GameFacade.GetCameraMgr().SetUnBind();
            UIService.Instance.CloseUI(UIName.UICurtain);
        }

        public override void OnMotion()
        {
            // One fixed motion regardless of facing.
            roleCharacter.PlayMotion(EMotion.变身剑术, 1f);
        }
    }
}
