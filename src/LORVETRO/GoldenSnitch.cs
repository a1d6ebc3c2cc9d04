/*
 * Loot-carrying enemy with its own AI, its own BGM id, no shadow and no HP bar. Its idle,
 * be-attacked, dead and 飞贼飞行状态 fly states come from its own classes. TimeStop switches its
 * collider on when time stops and off when time resumes. On death it removes itself from
 * EnemyService. DropItems adds itemDatas to the bag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class GoldenSnitch : Enemy
    {
        public List<ItemData> itemDatas = new List<ItemData>();

        protected override void SetParam()
        {
            base.SetParam();
            hasShadow = false;
            headPos = new Vector3(0, 1.5f, 0);
            bgmId = 593;//飞贼的BGM
        }

        public void DropItems()
        {
            // Skips the bag call when no items were assigned.
            if (itemDatas.Count > 0)
            {
                GameFacade.GetBagMgr().IncreaseItemsInBag(itemDatas);
            }
        }

        public override void InitHpSlider()
        {
            // Empty override, so no HP slider is created for this enemy.
            return;
        }

        protected override void InitAI()
        {
            aiPolicy = new GoldenSnitchAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new GoldenSnitchStateIdle(this, state);

                case ERoleState.被攻击:
                    return new GoldenSnitchStateBeAttacked(this, state);

                case ERoleState.死亡:
                    return new GoldenSnitchStateDead(this, state);

                case GoldenSnitchConstant.飞贼飞行状态:
                    return new GoldenSnitchStateFly(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override void TimeStop(bool isStop)
        {
            base.TimeStop(isStop);
            if (isStop)
            {
                //开始
                roleAnima2D.modelCollider.enabled = true;
            }
            else
            {
                roleAnima2D.modelCollider.enabled = false;
            }
        }

        public override void Die(int attackerId = 0)
        {
            // The guard keeps a repeated Die from calling RemoveGolderSnitch a second time.
            if (isDead)
                return;
            base.Die(attackerId);
            Stars.SingletonMonoBehaviour<EnemyService>.Instance.RemoveGolderSnitch(this);
        }
    }
}
