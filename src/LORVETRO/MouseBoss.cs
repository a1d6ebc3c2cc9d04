/*
 * Configures a Boss with its own 巨鼠跳跃 state and reports battle damage levels to the map as its
 * health falls on the Boss关卡巨鼠 map. On death it marks mouseBossDead in the open data and kills
 * every listed enemy except those whose id is 巨鼠大监.
 */
using UnityEngine;
using Stars;
using Cinemachine;

namespace LORVETRO
{
    /// <summary>
    /// 巨鼠
    /// </summary>
    public class MouseBoss : Boss
    {
        #region 初始化..

        protected override void SetParam()
        {
            base.SetParam();
            this.shadowScale = 2f;
            this.headPos = new Vector3(0f, 1.25f, 0);
            this.centerOffest = Vector2.zero;
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            if (state == ERoleState.巨鼠跳跃)
                return new MouseBossStateJump(this, state);

            return base.CreateSequentState(state);
        }
        #endregion

        #region Interface

        protected override void ReduceHP(int harm, Character releaser)
        {
            base.ReduceHP(harm, releaser);

            // First period: health at or below 0.5 sends 1, and at or below 0.2 sends 2. Second
            // period: only the 0.2–0.5 band sends 3. Nothing is sent above 0.5.
            if (MapMgr.nowMapId == EGameMap.Boss关卡巨鼠)
            {
                float hpRatio = this.GetHpRate();
                int damage = 0;
                if (hpRatio <= 0.2f)
                {
                    if (this.attackPeriod == EAttackPeriod.第一阶段)
                        damage = 2;
                }
                else if (hpRatio <= 0.5f)
                {
                    if (this.attackPeriod == EAttackPeriod.第一阶段)
                        damage = 1;
                    else if (this.attackPeriod == EAttackPeriod.第二阶段)
                        damage = 3;
                }
                if (damage > 0)
                    GameFacade.GetMapMgr().mapComponent.SetBattleDamage(damage);
            }
        }

        public override void Die(int attackerId = 0)
        {
            if (isDead) return;

            base.Die(attackerId);

            // Re-checked after base.Die, so the follow-up runs only when the death took effect.
            if (isDead)
            {
                sceneProxy.OpenData.mouseBossDead = true;
      
                // The list is copied to an array before iterating, so Die calls that change
                // enemyList cannot disturb the loop.
                var enemies = SingletonMonoBehaviour<EnemyService>.Instance.enemyList.ToArray();
                for (int i = 0; i < enemies.Length; i++)
                {
                    var enemy = enemies[i];
                    // Each enemy whose id is not 巨鼠大监 dies with the same attacker id; if the boss
                    // itself is still listed, its own Die returns at once because isDead is
                    // already set.
                    if (enemy.CharacterId != (int)EMonster.巨鼠大监)
                        enemy.Die(attackerId);
                }

            }
        }
        #endregion
    }
}
