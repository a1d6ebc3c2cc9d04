/*
 * Serializable statistics records gathered in StatisticsData.list, whose StatisticsEntry base
 * holds a main mission id and a map id. RoleStatistics adds level, hp and attack, with player and
 * enemy variants, and MapStatistics adds a stay time.
 */
using System.Collections.Generic;
using System;
namespace LORVETRO
{
    [Serializable]
    public class StatisticsData
    {
        /// <summary>
        /// Entries of every subclass are kept together here, typed as StatisticsEntry.
        /// </summary>
        public List<StatisticsEntry> list = new List<StatisticsEntry>();
    }

    [Serializable]
    public class StatisticsEntry
    {
        /// <summary>
        /// 主线任务id
        /// </summary>
        public int mainMissionId;

        /// <summary>
        /// 地图id
        /// </summary>
        public EGameMap mapId;
    }

    [Serializable]
    public class PlayerStatistics : RoleStatistics
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public EPlayerId playerId;

        /// <summary>
        /// No constructor in the chain sets mainMissionId or mapId, so they keep default values
        /// until assigned.
        /// </summary>
        public PlayerStatistics(EPlayerId playerId, int level, int hp, int attack) : base(level, hp, attack)
        {
            this.playerId = playerId;
        }
    }

    [Serializable]
    public class EnemyStatistics : RoleStatistics
    {
        /// <summary>
        /// 角色id
        /// </summary>
        public EEnemyId enemyId;

        /// <summary>
        /// 存活时间
        /// </summary>
        public float liveTime;

        public EnemyStatistics(EEnemyId enemyId, float liveTime, int level, int hp, int attack) : base(level, hp, attack)
        {
            this.enemyId = enemyId;
            this.liveTime = liveTime;
        }
    }

    [Serializable]
    public class RoleStatistics : StatisticsEntry
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int level;

        /// <summary>
        /// 生命值
        /// </summary>
        public int hp;

        /// <summary>
        /// 攻击力
        /// </summary>
        public int attack;

        public RoleStatistics(int level, int hp, int attack)
        {
            this.level = level;
            this.hp = hp;
            this.attack = attack;
        }
    }

    [Serializable]
    public class MapStatistics : StatisticsEntry
    {
        /// <summary>
        /// 停留时间
        /// </summary>
        public float stayTime;

        /// <summary>
        /// Only stayTime is set here; the inherited mission and map fields stay at their defaults.
        /// </summary>
        public MapStatistics(float stayTime)
        {
            this.stayTime = stayTime;
        }
    }
}
