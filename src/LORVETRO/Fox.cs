/*
 * Wildlife that keeps the default AI and only replaces the 移动 state with FoxStateMoving. On a
 * valid map, hero contact starts that move toward targetPos.
 */
using UnityEngine;

namespace LORVETRO {
    public class Fox :Wildlife{
        /// <summary>
        /// Public so it can be assigned from outside; whatever it holds when a hero enters the
        /// trigger is passed to the move state.
        /// </summary>
        public Vector3 targetPos;
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new FoxStateMoving(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(ERoleState.移动,  targetPos );
            }
        }
    }
}
