/*
 * Stores one character's stats, each field labelled by a FiledName attribute, along with a few
 * formulas that take per-hit values. CalculateBeATK reduces an incoming attack by base plus extra
 * damage reduction. IsHardStraight compares damage, as a share of maximum HP, against toughness.
 * GetATK and GetAGI derive attack and speed from base and addition fields. Each calculation logs
 * its inputs through LogInfo.
 */
using Stars;
using System;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 角色职能属性
    /// </summary>
    [Serializable]
    public class RoleAttribute
    {
        /// <summary>
        /// The only value the constructor sets. Every other stat starts at its default, with Level
        /// at 1.
        /// </summary>
        public int characterId;
        [FiledName("当前经验值")]
        public int NowExp;
        [FiledName("下一等级经验值")]
        public int LevelExp;
        [FiledName("当前血量")]
        public int HP;
        [FiledName("血量基础值")]
        public int HPBase;
        [FiledName("血量附加值")]
        public int HPAddition;
        /// <summary>
        /// 血量的加成比率
        /// 0.1<=>10%
        /// </summary>
        [FiledName("血量加成附加值")]
        public float HPRateAddition;
        [FiledName("攻击力基础值")]
        public int ATKBase;
        [FiledName("攻击力附加值")]
        public int ATKAddition;
        /// <summary>
        /// 攻击力的加成比率
        /// 0.1<=>10%
        /// </summary>
        [FiledName("攻击力加成附加值")]
        public float ATKRateAddition;
        /// <summary>
        /// 基础减伤值
        /// </summary>
        [FiledName("基础减伤值")]
        public float DEFBase;
        /// <summary>
        /// DEF 上限
        /// </summary>
        [FiledName("最大减伤值")]
        public float MaxDEF;
        /// <summary>
        /// 被攻击的概率基础值
        /// 0.1<=>10%
        /// </summary>
        [FiledName("回避率基础值")]
        public float MissRateBase;
        [FiledName("移动速度基础值")]
        public float MoveSpeedBase;
        /// <summary>
        /// 灵巧附加值
        /// 0.1<=>10%
        /// </summary>
        [FiledName("灵巧附加值")]
        public float AGIAddition;
        /// <summary>
        /// 暴击附加值
        /// 0.1<=>10%
        /// </summary>
        [FiledName("暴击附加值")]
        public float CritRateAddition;
        /// <summary>
        /// 韧性基础值
        /// 0.1<=>10%
        /// </summary>
        [FiledName("韧性基础值")]
        public float ToughnessBase;
        [FiledName("基础护盾值")]
        public int ShieldBase;
        [FiledName("角色等级")]
        public int Level = 1;

        public RoleAttribute(int characterId)
        {
            this.characterId = characterId;
        }
        /// <summary>
        /// 是否硬直
        /// </summary>
        public bool IsHardStraight(int beATK, float toughnessIncrease, int totalMaxHp)
        {
            // Skill toughness is added to the base before the comparison, so a skill can raise the
            // threshold for a single hit.
            float baseToughness = ToughnessBase + toughnessIncrease;
            // hurtPercentage is on a 0–100 scale: 200 damage against 1000 max HP gives 20. With
            // ToughnessBase 15 and no extra toughness the threshold is 15, and 20 >= 15 returns
            // true. totalMaxHp is converted to float, so 0 gives infinity, which returns true, or
            // NaN for zero damage, which returns false.
            float hurtPercentage = beATK * 100f / totalMaxHp;
            LogInfo("伤害比例" + hurtPercentage + "%，技能附加韧性" + toughnessIncrease + "%，总韧性" + baseToughness + "%");
            // Equality also counts: damage exactly at the threshold returns true.
            if (hurtPercentage >= baseToughness)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 得到攻击力
        /// </summary>
        public int GetATK()
        {
            // Sums the base and addition values only. ATKRateAddition is not applied here.
            return ATKBase + ATKAddition;
        }

        /// <summary>
        /// 得到减伤后的攻击力，角色叠加的降伤
        /// </summary>
        public int CalculateBeATK(int atkValue,float defIncrease)
        {
            // Example: 100 attack with DEFBase 0.2 and defIncrease 0.1 gives 100 * 0.7 = 70.
            // RoundToInt rounds halves to the even integer. A combined reduction of 1 gives 0, and
            // above 1 the result becomes negative.
            int beATK = Mathf.RoundToInt(atkValue * (1 - (DEFBase + defIncrease)));
            LogInfo("减伤伤害" + beATK + "=伤害" + atkValue + "*(1-(基础减伤" + DEFBase + "+减伤加成" + defIncrease + ")");
            return beATK;
        }


        /// <summary>
        /// 得到移动速度值
        /// </summary>
        public float GetAGI()
        {
            // Returns a multiplier: AGIAddition 0.1 gives 1.1, and 0 gives 1. MoveSpeedBase is not
            // part of it.
            return 1 + AGIAddition;
        }
        /// <summary>
        /// LOG信息
        /// </summary>
        protected void LogInfo(string info)
        {
            // Sends the text to the LogDebug method of the LogOutService singleton.
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug(info);
        }

    }

}
