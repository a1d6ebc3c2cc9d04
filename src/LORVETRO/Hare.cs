/*
 * Wildlife that replaces the 移动 state with HareStateMoving and starts it toward targetPos when a
 * hero touches it on a valid map. At start it also sets a fixed move direction.
 */
using UnityEngine;

namespace LORVETRO {
    public class Hare :Wildlife{
        public int posIndex;
        public Vector3 targetPos;
        protected override void OnStart()
    	{
    		base.OnStart();
            // Runs after base.OnStart, so this fixed vector, passed with a second argument of 0,
            // replaces whatever direction the base start left in place.
            Vector3 direction = new Vector3(-2.6f, -13.4f, 0f);
            this.UpdateMoveDirection(direction, 0f);
    	}
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new HareStateMoving(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
        
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(ERoleState.移动, targetPos);
            }
        }
    }
}
