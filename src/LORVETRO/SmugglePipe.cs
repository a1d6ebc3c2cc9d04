/*
 * Enemy with its own AI policy and its head anchor at 1.8 units. Its state factory supplies custom
 * classes for 技能1, 技能2 and 技能3, and falls back to Enemy for every other state.
 */
namespace LORVETRO
{
    public class SmugglePipe : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new UnityEngine.Vector3(0, 1.8f, 0);
        }

        protected override void InitAI()
        {
            aiPolicy = new SmugglePipeAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.技能1:
                    return new SmugglePipeStateSkill1(this, state);

                case ERoleState.技能2:
                    return new SmugglePipeStateSkill2(this, state);

                case ERoleState.技能3:
                    return new SmugglePipeStateSkill3(this, state);
            }

            return base.CreateSequentState(state);
        }
    }
}
