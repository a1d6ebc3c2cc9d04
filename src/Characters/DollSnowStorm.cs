/*
 * Ties a snowstorm area to a doll. While the doll is active and not exploded, every living
 * enemy-tagged role inside the oval is slowed and damaged once a second. When the doll explodes or
 * is deactivated, the storm may freeze the enemies still inside, then hides itself. Without Init
 * the doll is null and Update returns at once; disabling clears it again, so reuse needs another
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃的暴风雪（重构武器开了减速）：娃娃在场时每隔 harmInterval 秒让半径 radius 椭圆内的敌人减速并受到雪伤 harm；
    /// 有冰冻攻击（frozenHarm > 0）时，娃娃爆炸那一刻把范围内的敌人冰冻，解冻时受 frozenHarm 伤害（EnemyStateFrozen）。娃娃爆炸后暴风雪消失。
    /// 哈德温的蓝符石也借用这个特效，但不调用 Init，此时组件不做事
    /// </summary>
    public class DollSnowStorm : MonoBehaviour
    {
        private const float harmInterval = 1f;

        private Doll doll;
        private float radius;
        private int harm;
        private int frozenHarm;
        private float harmTimeCount;

        public void Init(Doll doll, float radius, int harm, int frozenHarm)
        {
            this.doll = doll;
            this.radius = radius;
            this.harm = harm;
            this.frozenHarm = frozenHarm;
            // The counter starts at 0, so the first slow lands a full second after Init.
            harmTimeCount = 0;
        }

        private void Update()
        {
            if (doll == null)
            {
                return;
            }
            // This check comes before the time-stop test, so the freeze and the hide still happen
            // during time stop.
            if (doll.explodeFlag || !doll.gameObject.activeSelf)
            {
                Freeze();
                gameObject.SetActive(false);
                return;
            }
            if (FTConfig.stopTimeFlag)
            {
                return;
            }
            harmTimeCount += Time.deltaTime;
            if (harmTimeCount >= harmInterval)
            {
                harmTimeCount = 0;
                // On each tick every target gets the slow buff and then the snow damage, both
                // credited to the doll.
                foreach (RoleCharacter role in GetEnemies())
                {
                    role.AddBuff(EBuff.减速, doll);
                    role.BeATK(new BeAttackParam(doll, harm, 0f));
                }
            }
        }

        private void OnDisable()
        {
            doll = null;
        }

        private void Freeze()
        {
            // A frozenHarm of zero or less means the explosion freezes nothing.
            if (frozenHarm <= 0)
            {
                return;
            }
            foreach (RoleCharacter role in GetEnemies())
            {
                // Only Enemy instances are frozen, even though other roles may carry the enemy
                // tag. The freeze state carries frozenHarm.
                if (role is Enemy)
                {
                    role.SetSequentState(ERoleState.冰冻, frozenHarm);
                }
            }
        }

        private List<RoleCharacter> GetEnemies()
        {
            List<RoleCharacter> enemies = new List<RoleCharacter>();
            // Targets are chosen by the enemy tag alone; the doll's own camp is not consulted. A
            // new list is built on every call.
            foreach (RoleCharacter role in FTGraphic.GetRolesInOval(transform.position, radius, new string[] { FTString.Tag_Enemy }))
            {
                if (!role.isDead)
                {
                    enemies.Add(role);
                }
            }
            return enemies;
        }
    }
}
