/*
 * Holds two serializable data classes. One is a task type whose second constructor stores a flow
 * id. The other is a player interaction record whose identity comes only from its map, character
 * id and interaction kind; its other fields travel with the record but play no part in equality.
 */
using System;
using UnityEngine;


namespace LORVETRO
{
    /// <summary>
    /// 任务(备份)
    /// </summary>
    [Serializable]
    public class NormalTask: Task
    {
        public NormalTask()
        {
            
        }
        /// <summary>
        /// Stores the id in the inherited flowId member; the parameterless constructor leaves it at
        /// its default value.
        /// </summary>
        public NormalTask(int flowId)
        {
            this.flowId = flowId;
        }
    }
    /// <summary>
    /// 玩家与怪物，npc互动
    /// </summary>
    [Serializable]
    public class PlayerEvent:ClonableObject
    {
        [FiledName("场景")]
        public EGameMap map;
        [FiledName("角色类型")]
        public ECharacterType characterType;
        [FiledName("角色ID")]
        public int characterId;
        [FiledName("互动方式")]
        public EPlayerEvent playerEvent;
        [FiledName("生命周期")]
        public EPlayerEvtLifeRange lifeRange;
        [FiledName("提示类型")]
        public EInteractiveIconType iconType;
        [FiledName("选择小表情")]
        public ECharacterExpress characterExpress;
        [FiledName("强制完成")]
        public bool forceComplate;
        public PlayerEvent() { }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="_map"></param>
        /// <param name="_cid"></param>
        /// <param name="_epeid"></param>
        public PlayerEvent(EGameMap _map, int _cid, EPlayerEvent _epeid)
        {
            map = _map;
            characterId = _cid;
            playerEvent = _epeid;
        }

        /// <summary>
        /// 重写
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two events match when map, characterId and playerEvent agree. characterType,
            // lifeRange, iconType, characterExpress and forceComplate are ignored, so events that
            // differ only in those count as the same event.
            PlayerEvent pe = obj as PlayerEvent;
            return pe != null && map == pe.map && characterId == pe.characterId
                           && playerEvent == pe.playerEvent;
        }

        public override int GetHashCode()
        {
            // Mixes exactly the three fields Equals compares, so equal events hash alike, which
            // hash-based collections rely on.
            var hashCode = -745538850;
            hashCode = hashCode * -1521134295 + map.GetHashCode();
            hashCode = hashCode * -1521134295 + characterId.GetHashCode();
            hashCode = hashCode * -1521134295 + playerEvent.GetHashCode();
            return hashCode;
        }
    }
}
