/*
 * Carries one hit to the character being struck: the attacker, the attack value, the crit outcome,
 * knockback and direction, plus fields for defence, toughness, effect and an empty-hit position.
 * Each constructor fills a different subset for its kind of hit. Other fields keep their defaults,
 * such as checkDead true. SetCrit rolls the crit once. The getters return the attacker's id or
 * GameObject name, with fallbacks when no attacker is set.
 */
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 被攻击接收参数
    /// </summary>
    public class BeAttackParam
    {
        /// <summary>
        /// 攻击来源
        /// </summary>
        public Character attacker;

        //攻击力
        public int attackValue;
        /// <summary>
        /// 暴击，standard字段不需要指定，读表
        /// </summary>
        public bool hitCrit;//命中是否暴击
        /// <summary>
        /// The multiplier is stored by SetCrit whether or not the crit roll succeeds.
        /// </summary>
        public float critDamageRate;//伤害加成

        //击飞距离
        public float beAttackedMove;

        //攻击朝向
        public BeAttackedDirection beAttackedDirection;

        //以下是server端有用，客户端重新计算
        //被攻击力
        public int beHarm;

        /// <summary>
        /// 技能韧性
        /// </summary>
        public float toughnessIncrease = 0;

        //角色属性-技能减伤
        public float defIncrease = 0;
        /// <summary>
        /// 被攻击者负面影响
        /// </summary>
        public EBeAttackEffect effectType;
        /// <summary>
        /// 被攻击目标角色攻击buff
        /// </summary>
        public float beAttackBuff;

        //以下是前端特殊处理
        //放空打死标记位置信息
        public Vector3 emptyPos;


        public float keRate;
        /// <summary>
        /// Defaults to true. Only the constructor that takes a checkDead argument can set it to
        /// false.
        /// </summary>
        public bool checkDead = true;
        public BeAttackParam() { }
        /// <summary>
        /// 命中方构造函数
        /// </summary>
        public BeAttackParam(Character attacker, int attackValue, float beAttackedMove)         
        {
            this.attacker = attacker;
            this.attackValue = attackValue;
            this.beAttackedMove = beAttackedMove;
        }

        //对方角色信息，攻击值，能控制属性
        //仅半径范围攻击
        public BeAttackParam(Character attacker, int attackValue, AttackParam attackParam, EBeAttackEffect effectType)
        {
            this.attacker = attacker;
            this.attackValue = attackValue;
            this.effectType = effectType;

            // Only knockback and keRate come from the AttackParam. Its buffs, crit values, debuff
            // and damageTime are not copied here.
            this.beAttackedMove = attackParam.beAttackedMove;
            this.keRate = attackParam.keRate;
        }

        /// <summary>
        /// Sets no attackValue, so it stays 0. The caller chooses checkDead instead of it
        /// defaulting to true.
        /// </summary>
        public BeAttackParam(Character attacker, float beAttackedMove, BeAttackedDirection beAttackedDirection, bool checkDead)
        {
            this.attacker = attacker;
            this.beAttackedMove = beAttackedMove;
            this.beAttackedDirection = beAttackedDirection;
            this.checkDead = checkDead;
        }

        /// <summary>
        /// 后端空放构造函数
        /// </summary>
        public BeAttackParam(Vector3 emptyPos, int attackValue, float beAttackedMove)
        {
            // attacker stays null here, so GetAttackerId returns 0 and GetAttackerGoName returns
            // an empty string for these hits.
            this.attackValue = attackValue;
            this.beAttackedMove = beAttackedMove;
            this.emptyPos = emptyPos;
        }
        /// <summary>
        /// 计算是否暴击
        /// </summary>
        public void SetCrit(float critRate,float critDamageRate)
        {
            // Random.Range with float arguments returns a value from 0 to 1 inclusive. A rate of
            // 0.25 crits on about a quarter of calls, a rate of 0 never crits, and a rate above 1
            // always crits.
            hitCrit = critRate > Random.Range(0f, 1f);
            this.critDamageRate = critDamageRate;
        }
        public int GetAttackerId()
        {
            // A missing attacker yields id 0 instead of throwing.
            if(attacker == null)
            {
                return 0;
            }
            return attacker.CharacterId;
        }
        public string GetAttackerGoName()
        {
            // Falls back to an empty string when no attacker is set, so callers always get a
            // string.
            if (attacker == null)
            {
                return "";
            }
            return attacker.gameObject.name;
        }
    }
}
