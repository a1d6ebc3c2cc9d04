/*
 * On start, this sets the HongLian AI policy's realeaseY flag, sets continueY from the skill
 * strengthen, then stops.
 */
using Stars;

namespace LORVETRO
{
    public class HongLianStateYanFan : HongLianStateConcurrent
    {
        public HongLianStateYanFan(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // continueY is true only when a strengthen exists with equipTime 2. A missing
            // strengthen compares as false.
            var continueY = (hongLian.info.skill.GetStrengthen((int)currentState)?.equipTime == 2 ? true : false);
            // aiPolicy must be a HongLianAIPolicy, or the cast throws.
            var ai = (HongLianAIPolicy)hongLian.aiPolicy;
            ai.realeaseY = true;
            ai.continueY = continueY;
            stop = true;
        }
    }
}
