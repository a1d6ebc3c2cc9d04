/*
 * Stationary egg enemy with no AI, no response to physical moves, no buff icons, no trigger
 * handling and a custom dead state. OnStart launches a coroutine that waits 15f through
 * TimerService.WaitWithTimeStop and then calls Die.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class SpiderEgg : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            shadowScale = 2f;

            headPos = new Vector3(0, 1.65f, 0);
            centerOffest = new Vector2(0, 0.7f);
        }

        protected override void OnAwake()
        {
            // Set before base.OnAwake so the base setup sees the value.
            isSwitchTarget = false;
            base.OnAwake();
        }

        protected override void OnStart()
        {
            base.OnStart();
            StartCoroutine(Reborn());
        }

        IEnumerator Reborn()
        {
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(15f);
            // If the egg's GameObject is destroyed before the wait ends, Unity stops the coroutine
            // and this call never runs.
            Die();
        }

        protected override void InitAI()
        {
            return;
        }

        public override void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {

        }
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.死亡:
                    return new SpiderEggStateDead(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override void CreateBuffUI(BuffInfo buffInfo, Character releaser)
        {
            return;
        }

        protected override void HandleTriggerEnter(Collider2D collision)
        {
            return;
        }
    }
}
