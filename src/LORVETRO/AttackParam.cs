/*
 * Holds the attack modifiers an attacker fills in before a hit: buffs, crit chance and
 * multipliers, knockback, a distance buff, a debuff, an effect type, keRate and a hit count. The
 * constructors set the knockback and effect fields. SetCrit and SetDistanceBuff merge further
 * contributions into an instance that already exists.
 */
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 发起攻击传递参数
    /// </summary>
    [System.Serializable]
    public class AttackParam
    {

        /// <summary>
        /// 角色技能属性
        /// 与基本属性计算后的值（如攻击力buff）
        /// </summary>
        public float attackBuff = 0;
        /// <summary>
        /// 角色技能属性(目标角色攻击Buff)
        /// 与基本属性计算后的值（如攻击力buff）
        /// </summary>
        public float tagAttackBuff = 0;

        /// <summary>
        /// 暴击；固定暴击，比如守护
        /// </summary>
        public bool operationCrit = false;
        //暴击几率
        public float critRate = 0;
        //基本暴击倍率
        public float critDamageRateBasic = 0;
        //暴击倍率附加
        public float critDamageRateBuff = 0;

        /// <summary>
        /// The radius-attack constructor of BeAttackParam copies this value unchanged into its own
        /// beAttackedMove.
        /// </summary>
        public float beAttackedMove;

        /// <summary>
        /// 对目标角色附加(增益)距离控制
        /// </summary>
        public float buffDistance = 0;

        /// <summary>
        /// 对敌人的附加影响(减益)
        /// </summary>
        public float attackEnemyDebuff;
        /// <summary>
        /// Defaults to None. Only the three- and four-argument constructors overwrite it.
        /// </summary>
        public EBeAttackEffect effectType = EBeAttackEffect.None;

        /// <summary>
        /// 克制加成
        /// </summary>
        public float keRate;
        /// <summary>
        /// 击中次数
        /// </summary>
        public int damageTime = 1;

        public AttackParam() { }
        public AttackParam(float attackBuff, float beAttackedMove = 0f)
        {
            this.attackBuff = attackBuff;
            this.beAttackedMove = beAttackedMove;
        }
        /// <summary>
        /// Chains to the two-argument constructor for attackBuff and beAttackedMove, then sets the
        /// effect type.
        /// </summary>
        public AttackParam(float attackBuff, float beAttackedMove, EBeAttackEffect effectType):this(attackBuff,beAttackedMove)
        {
            this.effectType = effectType;
        }
        /// <summary>
        /// Sets all four values itself instead of chaining. Fields it does not list keep their
        /// initialisers, for example critRate 0.
        /// </summary>
        public AttackParam(int damageTime,float attackBuff, float beAttackedMove, EBeAttackEffect effectType)
        {
            this.damageTime = damageTime;
            this.attackBuff = attackBuff;
            this.beAttackedMove = beAttackedMove;
            this.effectType = effectType;
        }
        /// <summary>
        /// Adds instead of replacing, so contributions from several sources stack. Calls with 0.1
        /// and then 0.05 leave critRate at 0.15. Multipliers left out add 0.
        /// </summary>
        public void SetCrit(float critRate,float critDamageRateBasic = 0, float critDamageRateBuff = 0)
        {
            this.critRate += critRate;
            this.critDamageRateBasic += critDamageRateBasic;
            this.critDamageRateBuff += critDamageRateBuff;
        }
        public void SetDistanceBuff(float buffDistance)
        {
            // Keeps the largest distance offered. With 2 stored, passing 1 or 2 changes nothing
            // and passing 3 stores 3.
            if (buffDistance > this.buffDistance)
            {
                this.buffDistance = buffDistance;
            }
        }
    }
}
