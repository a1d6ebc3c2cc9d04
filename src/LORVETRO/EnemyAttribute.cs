/*
 * Enemy stat block that extends RoleAttribute with a Ke gauge (current value, base value and a
 * base damage-reduction value) and loads level stats from an EnemyTableFix row. InitLevelAttribute
 * first takes the difference between each table value and the previous base. It then lets
 * SetBaseValue overwrite the bases and logs both, so the order of those two steps matters.
 * SetBaseValue on its own copies the row without logging.
 */
using System;

namespace LORVETRO
{
    [Serializable]
    public class EnemyAttribute : RoleAttribute
    {
        [FiledName("当前刻值")]
        public int Ke;

        [FiledName("刻基础值")]
        public int KeBase;

        [FiledName("刻减伤基础值")]
        public float KeDETBase;

        public EnemyAttribute(int characterId) : base(characterId)
        {


        }

        public float GetKeRatio()
        {
            // Float division, so Ke 30 over KeBase 60 gives 0.5. With KeBase 0 the result is
            // infinity or NaN, not an exception.
            return Ke * 1f / KeBase;
        }

        public void FullKe()
        {
            Ke = KeBase;
        }

        public void InitLevelAttribute(EnemyTableFix enemyTable)
        {
            Level = enemyTable.level;

            uint hpBase = enemyTable.blood;
            int moveSpeedBase = (int)enemyTable.moveSpeed;
            float toughnessBase = enemyTable.resilient;
            int atkBase = (int)enemyTable.attackDamage;
            int keBase = (int)enemyTable.ke;
            float keDETBase = enemyTable.damageReduce;

            // The deltas must be taken before SetBaseValue runs. For example, an old HPBase of 100
            // and a blood value of 150 logs a change of 50. The uint blood value is cast to int
            // before subtracting.
            int hpDelt = (int)hpBase - HPBase;
            float mssDelt = moveSpeedBase - MoveSpeedBase;
            float toughnessDelt = toughnessBase - ToughnessBase;
            int atkDelt = atkBase - ATKBase;
            int keDelt = keBase - KeBase;
            float keDETDelt = keDETBase - KeDETBase;

            //基础值
            SetBaseValue(enemyTable);

            //INFO>>
            LogInfo("血量" + HPBase + "，变化值" + hpDelt);
            LogInfo("移动速度" + MoveSpeedBase + "，变化值" + mssDelt);
            LogInfo("韧性" + ToughnessBase + "，变化值" + toughnessDelt);
            LogInfo("攻击力" + ATKBase + "，变化值" + atkDelt);
            LogInfo("刻值" + KeBase + "，变化值" + keDelt);
            LogInfo("刻减伤" + KeDETBase + "，变化值" + keDETDelt);
        }

        public void SetBaseValue(EnemyTableFix enemyTable)
        {
            HPBase = (int)enemyTable.blood;
            MoveSpeedBase = (int)enemyTable.moveSpeed;
            ToughnessBase = enemyTable.resilient;
            ATKBase = (int)enemyTable.attackDamage;
            KeBase = (int)enemyTable.ke;
            KeDETBase = enemyTable.damageReduce;
        }
    }
}
