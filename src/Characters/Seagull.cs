/*
 * Seagull wildlife with its own AI policy. The run state is mapped to flying, and every other
 * state comes from the base class. The start point, end point and range are plain public fields
 * for other code to set.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 海鸥：从 startPos 一侧飞过画面到 endPos 一侧（SeagullAIWander 用 StartRunning 走两点路径）
    /// </summary>
    public class Seagull : Wildlife
    {
        public Vector3 startPos;
        public Vector3 endPos;
        // 起飞点离中心的最大横向距离（小于 15 时按 15）
        public float moveRange;

        protected override void InitAI()
        {
            aiPolicy = new SeagullAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.奔跑:
                {
                    return new SeagullStateFly(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
