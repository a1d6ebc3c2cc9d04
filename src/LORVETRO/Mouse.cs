/*
 * Enemy with a custom 技能1 state. When it dies in the Boss关卡巨鼠 map before OpenData.mouseBossDead is
 * set, it checks the enemy list. If every remaining enemy has CharacterId 2001, it calls
 * LoadBatchEnemy(3f).
 */
using UnityEngine;

namespace LORVETRO
{
    public class Mouse : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 0.8f, 0);
            centerOffest = new Vector2(0, 0.1f);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.技能1)
            {
                return new MouseStateSkill1(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override void Die(int attackerId = 0)
        {
            // The guard stops a second Die call from repeating the batch check.
            if (isDead) return;
            base.Die(attackerId);
            //巨鼠关卡：只剩巨鼠时加载下一批敌人
            if (MapMgr.nowMapId == EGameMap.Boss关卡巨鼠 && !sceneProxy.OpenData.mouseBossDead)
            {
                bool allMouseDead = true;
                // An empty list also leaves allMouseDead true. A single enemy with any other
                // CharacterId stops the load.
                foreach (var e in Stars.SingletonMonoBehaviour<EnemyService>.Instance.enemyList)
                {
                    if (e.CharacterId != 2001)
                    {
                        allMouseDead = false;
                        break;
                    }
                }
                if (allMouseDead)
                {
                    Stars.SingletonMonoBehaviour<EnemyService>.Instance.LoadBatchEnemy(3f);
                }
            }
        }
    }
}
