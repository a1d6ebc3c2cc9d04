/*
 * A one-shot HongLian passive that, on start, sends CV_KE_ADD with attackData.number plus any
 * strengthen bonus, then flags itself to stop.
 */
using Stars;

namespace LORVETRO
{
    public class HongLianStateShuiYue : HongLianStateConcurrent
    {
        public HongLianStateShuiYue(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Example: number 2 with a strengthen value of 1 sends 3.
            float value = attackData.number;
            var skillStrengthen = hongLian.info.skill.GetStrengthen((int)currentState);
            if (skillStrengthen != null)
            {
                value += skillStrengthen.GetStrengthenValue1();
            }
            
            Game.Get().SendNotification(NotificationName.CV_KE_ADD, value);
            stop = true;
        }
    }
}
