/*
 * Wildlife that waits until the hero enters its sensing trigger on a valid map, then switches to
 * the move state toward targetPos. It keeps the inherited AI and replaces only the move state.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Stud：停在 posIndex 号点上，主角靠近时飞到对应的 targetPos 后消失（同兔子）
    /// </summary>
    public class Stud : Wildlife
    {
        public int posIndex;
        public Vector3 targetPos;

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new StudStateMoving(this, state);
                }
            }
            return base.CreateSequentState(state);
        }

        protected override void HandleTriggerEnter(Collider2D collision)
        {
            // Contacts before the map is valid, or from anything other than the hero, are ignored.
            if (MapMgr.MapIsValid && FTHelper.IsHero(collision))
            {
                SetSequentState(ERoleState.移动, targetPos);
            }
        }
    }
}
