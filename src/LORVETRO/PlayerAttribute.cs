/*
 * Holds a player's serializable stats: the inherited role stats plus a gas amount and a gas base
 * value. InitLevelAttribute reads the level table for this character and level, writes every base
 * stat through SetBaseValue, and logs each new value with its change from the previous one.
 * SetBaseValue can also be called on its own to copy a table row without logging.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 角色属性
    /// </summary>
    [Serializable]
    public class PlayerAttribute : RoleAttribute
    {
        /// <summary>
        /// Current gas amount; neither method here changes it, so only GasBase follows the level.
        /// </summary>
        [FiledName("气槽点数")]
        public float Gas;
        [FiledName("气槽基础值")]
        public int GasBase;

        #region 生命周期
        public PlayerAttribute(int characterId) : base(characterId)
        {
        }
        #endregion

        /// <summary>
        /// 按等级更新血量、移速、攻击力等基础属性
        /// </summary>
        public void InitLevelAttribute(int newLevel)
        {
            // Level is assigned before the table lookup because the lookup is keyed on it.
            Level = newLevel;
            var playerTable = FTConfig.GetPlayerLevelTable(characterId, Level);
            var newHpBase = playerTable.hp;
            var newMoveSpeedBase = playerTable.moveSpeed;
            var newAttackBase = (int)playerTable.atk;
            var newDefBase = playerTable.def;
            var newToughnessBase = playerTable.toughness;
            var newShieldBase = (int)playerTable.shield;
            var newMissRateBase = playerTable.avoidRate;
            var newGasBase = (int)playerTable.gas; // 气槽基础值
            // Each offset is worked out before SetBaseValue overwrites the old bases; for example,
            // HPBase 100 and a table hp of 120 give +20. The offsets are only logged.
            var hpOffset = (int)newHpBase - HPBase;
            var moveSpeedOffset = newMoveSpeedBase - MoveSpeedBase;
            var attackOffset = newAttackBase - ATKBase;
            var defOffset = newDefBase - DEFBase;
            var toughnessOffset = newToughnessBase - ToughnessBase;
            var shieldOffset = (int)newShieldBase - ShieldBase;
            var missRateOffso = newMissRateBase - MissRateBase;
            var gasOffset = newGasBase - GasBase;

            SetBaseValue(playerTable);

            LogInfo("血量" + HPBase + "，变化值" + hpOffset);
            LogInfo("气槽" + GasBase + "，变化值" + gasOffset);
            LogInfo("移动速度" + MoveSpeedBase + "，变化值" + moveSpeedOffset);
            LogInfo("韧性" + ToughnessBase + "，变化值" + toughnessOffset);
            LogInfo("攻击力" + ATKBase + "，变化值" + attackOffset);
            LogInfo("护盾值" + ShieldBase + "，变化值" + shieldOffset);
            LogInfo("回避率" + MissRateBase + "，变化值" + missRateOffso);
            LogInfo("减伤" + DEFBase + "，变化值" + defOffset);
        }

        /// <summary>
        /// Copies one table row into the base stats. HP, attack, shield and gas go through an int
        /// cast, which drops any fractional part; the other stats are assigned as they are.
        /// </summary>
        public void SetBaseValue(PlayerLevelTable playerTable)
        {
            HPBase = (int)playerTable.hp;
            MoveSpeedBase = playerTable.moveSpeed;
            ATKBase = (int)playerTable.atk;
            DEFBase = playerTable.def;
            ToughnessBase = playerTable.toughness;
            ShieldBase = (int)playerTable.shield;
            MissRateBase = playerTable.avoidRate;
            GasBase = (int)playerTable.gas; // 气槽基础值
        }
    }
}
