/*
 * Stationary enemy with no AI, no trigger handling and no physical movement, using its own idle
 * and dead states. At SetParam time its level copies the hero's attribute level when a hero
 * exists. BeATK sets hasBeAttacked after the base hit handling.
 */
namespace LORVETRO
{
    public class TuanZi : Enemy
    {
        public bool hasBeAttacked { get; set; }

        protected override void SetParam()
        {
            base.SetParam();
            shadowScale = 1.6f;

            headPos = new UnityEngine.Vector3(0, 2f, 0);

            //团子的等级跟随主角等级
            Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            // Unity's bool conversion is false for a null or destroyed hero, and in that case
            // level keeps its earlier value.
            if (hero)
            {
                level = hero.info.attr.Level;
            }
        }

        protected override void OnAwake()
        {
            isSwitchTarget = false;
            base.OnAwake();
        }

        protected override void InitAI()
        {
            return;
        }

        protected override void HandleTriggerEnter(UnityEngine.Collider2D collision)
        {
            return;
        }

        public override void PhysicMove(UnityEngine.Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {

        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new TuanZiStateIdle(this, state);

                case ERoleState.死亡:
                    return new TuanZiStateDead(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            base.BeATK(beAttackParam);
            // Nothing in this class resets the flag, so once set it stays true.
            hasBeAttacked = true;
        }
    }
}
