/*
 * Entrance state for the governor: it keeps StateAppear's flow and replaces the motion effect with
 * a movie played through the event manager.
 */
namespace LORVETRO
{
    public class GovernorNormalStateAppear : StateAppear
    {
        public GovernorNormalStateAppear(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void MotionEffect()
        {
            GameFacade.GetEventMgr().PlayMovie("第四章-最终战/出场-蝠鲼人形");
        }
    }
}
