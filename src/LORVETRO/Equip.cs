using Stars;
using System;

namespace LORVETRO
{
    /// <summary>
    /// 角色装备，子类加什么都行
    /// </summary>
    [Serializable]
    public class Equip
    {
        /// <summary>
        /// 血量比率
        /// </summary>
        public float HPRate = 0;

        /// <summary>
        /// 血量最大值
        /// </summary>
        public int HpMax = 0;

        /// <summary>
        /// 攻击力增益
        /// </summary>
        public float AtkBuff = 0;
        /// <summary>
        /// 攻击力增加
        /// </summary>
        public float AtkBuffAddition = 0;

        /// <summary>
        /// 暴击率
        /// </summary>
        public float CritRate = 0;
        /// <summary>
        /// 暴击伤害
        /// </summary>
        public float CritDamage = 0;

        /// <summary>
        /// 移动速度
        /// </summary>
        public float AGI = 0;

        /// <summary>
        /// 韧性
        /// </summary>
        public float Toughness = 0;

        /// <summary>
        /// 回避率
        /// </summary>
        public float MissRate = 0;

        /// <summary>
        /// 硬直时间
        /// </summary>
        public float DizzyTime = 0;

        /// <summary>
        /// 枪械子弹容量
        /// </summary>
        public int BulletCapacity = 0;
        /// <summary>
        /// Stored as int, unlike the float rate fields, so it cannot hold fractional ratios.
        /// </summary>
        public int BulletCapacityRatio = 0;

        /// <summary>
        /// 枪械换子弹时间
        /// </summary>
        public float BulletReloadTime = 0;

        /// <summary>
        /// 攻击范围增大百分比
        /// </summary>
        public float HitRangeRate = 0;

        /// <summary>
        /// 减伤
        /// </summary>
        public float Def = 0;

        /// <summary>
        /// 减伤增加
        /// </summary>
        public float DefAddition = 0;

        /// <summary>
        /// Buff
        /// </summary>
        public EBuff buff;

        /// <summary>
        /// 致死伤害增加
        /// </summary>
        public float explodeAtkBuff = 0;

        /// <summary>
        /// 掉落后伤害增加
        /// </summary>
        public float dropAtkBuff = 0;

        /// <summary>
        /// 冰冻后伤害增加
        /// </summary>
        public float frozenAtkBuff = 0;

        /// <summary>
        /// 命中敌人后再次攻击Buff
        /// </summary>
        public float attackAgainBuff = 0;

        /// <summary>
        /// 手枪射击模式每几次切换快速射击状态
        /// </summary>
        public int shootingCount = 0;
        /// <summary>
        /// Every field in this class defaults to zero or false, so a freshly made Equip carries no
        /// active flags or nonzero values.
        /// </summary>
        public bool allowQuickShooting = false;
        public float quickDurationReduce = 0;

        /// <summary>
        /// 开启致命技巧
        /// </summary>
        public bool openExplodeRemain = false;
        /// <summary>
        /// No summary is given here; it defaults to false like the other switches.
        /// </summary>
        public bool dodgeFullBullet = false;

        /// <summary>
        /// 闪躲CD减少0.2
        /// </summary>
        public bool critDodgeCD = false;

        /// <summary>
        /// 开启守护
        /// </summary>
        public bool allowShouHuZhiShi = false;

        /// <summary>
        /// 射击速度
        /// </summary>
        public float attackSpeed = 0;

        /// <summary>
        /// 开启射击中
        /// </summary>
        public bool openShooting = false;

    }

}
