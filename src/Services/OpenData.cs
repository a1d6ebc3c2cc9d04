/*
 * Holds the save's unlock and story progress as plain flags and counters, plus sets and ordered
 * lists of ids. Each kind of unlock gets a small Add/Remove/Check or Set/Check pair over one
 * collection. Repeated calls change nothing, because HashSet.Add and HashSet.Remove ignore repeats
 * and the List-backed adders check Contains first. A fresh instance means nothing is opened, while
 * the trader and interaction sets store exceptions, so absence there means allowed. Doors and
 * elevators keep separate open and forbidden sets, and only CheckElevatorOpen combines the two.
 */
using System;
using System.Collections.Generic;

namespace LORVETRO
{
    /// <summary>
    /// 游戏开放信息（存档 SaveData.openData）：功能、角色、门、电梯、地图等的开放状态与剧情标记
    /// </summary>
    [Serializable]
    public class OpenData
    {
        #region 功能与剧情标记
        /// <summary>
        /// 时停技能已开放
        /// </summary>
        public bool openTimeStop;
        public bool openSecondMap;
        public bool openTower;
        /// <summary>
        /// 战斗海滩可用（螃蟹死后关闭）
        /// </summary>
        public bool openFightingBeach = true;
        public bool meetkaiXia;
        public bool meetKiller;
        public bool biSiTeTalk;
        public bool miSiTeDead;
        public bool miSiTeTransform;
        public bool mouseBossDead;
        public bool statueFitting;
        public bool shrineInteraction;
        public bool useBaWangZhiLuang;
        public bool endingTipDisplayed;
        public bool forbiddenMurmurInHyena;
        public bool enterMainCity;
        public bool enterCopy;
        public bool vanessaIneractive;
        /// <summary>
        /// Plain counters; nothing in this class changes, resets or bounds them.
        /// </summary>
        public int robelDeadTime;
        public int swordManDeadTime;
        public int brokenBoxCount;
        public int enemyDeadCountInTimeStop;
        public EMapMotion mapMotionUnderground;
        public EMapMotion mapMotionPassage;
        #endregion

        #region 集合
        /// <summary>
        /// Switches driven by AddOpenKey, RemoveOpenKey and CheckOpenKey; adding a key twice still
        /// leaves one entry.
        /// </summary>
        public HashSet<EOpenKey> openKeySet = new HashSet<EOpenKey>();
        /// <summary>
        /// 已打开的教程（EGameGuide），按打开顺序
        /// </summary>
        public List<int> guideOpenList = new List<int>();
        /// <summary>
        /// 已解锁的图鉴角色 id，按解锁顺序
        /// </summary>
        public List<int> illustrationOpen = new List<int>();
        public HashSet<EMiniMap> mapLevelOpenSet = new HashSet<EMiniMap>();
        public HashSet<EGlobalMap> mapGlobalOpenSet = new HashSet<EGlobalMap>();
        /// <summary>
        /// Filled only through OpenMapSecond, which also raises openSecondMap.
        /// </summary>
        private HashSet<ESecondMapType> mapSecondOpenSet = new HashSet<ESecondMapType>();
        /// <summary>
        /// 禁止交互的 NPC
        /// </summary>
        public HashSet<int> interactiveFobidden = new HashSet<int>();
        /// <summary>
        /// 禁止交易的商人
        /// </summary>
        private HashSet<int> traderForbidden = new HashSet<int>();
        private HashSet<int> characterOpenSet = new HashSet<int>();
        /// <summary>
        /// Ids of following characters; SetCharacterFollow adds an id on true and removes it on
        /// false.
        /// </summary>
        private HashSet<int> characterFollowSet = new HashSet<int>();
        /// <summary>
        /// Kept apart from doorForbiddenSet, so a door can be both opened and forbidden, and each
        /// door check reads only its own set.
        /// </summary>
        private HashSet<int> doorOpenSet = new HashSet<int>();
        private HashSet<int> doorForbiddenSet = new HashSet<int>();
        /// <summary>
        /// Elevator level ids are uint, unlike the int door ids; CheckElevatorOpen needs a level to
        /// be in this set and absent from elevatorForbiddenSet.
        /// </summary>
        private HashSet<uint> elevatorOpenSet = new HashSet<uint>();
        private HashSet<uint> elevatorForbiddenSet = new HashSet<uint>();
        #endregion

        #region 开关钥匙
        public void AddOpenKey(EOpenKey key)
        {
            openKeySet.Add(key);
        }

        public void RemoveOpenKey(EOpenKey key)
        {
            openKeySet.Remove(key);
        }

        public bool CheckOpenKey(EOpenKey key)
        {
            return openKeySet.Contains(key);
        }
        #endregion

        #region 角色
        public void OpenCharacter(int characterId)
        {
            characterOpenSet.Add(characterId);
        }

        public void CloseCharacter(int characterId)
        {
            characterOpenSet.Remove(characterId);
        }

        public bool CheckCharacterOpen(int characterId)
        {
            return characterOpenSet.Contains(characterId);
        }

        public void SetCharacterFollow(int characterId, bool follow)
        {
            if (follow)
            {
                characterFollowSet.Add(characterId);
            }
            else
            {
                characterFollowSet.Remove(characterId);
            }
        }

        public bool CheckCharacterFollow(int characterId)
        {
            return characterFollowSet.Contains(characterId);
        }

        /// <summary>
        /// 设置商人是否允许交易，状态有变化时返回 true
        /// </summary>
        public bool SetTraderAllow(int npcId, bool allow)
        {
            // Allowing removes the id from the forbidden set and forbidding adds it, so HashSet's
            // bool result reports a change. For example, forbidding npc 7 twice returns true and
            // then false, and allowing an npc that was never forbidden returns false.
            if (allow)
            {
                return traderForbidden.Remove(npcId);
            }
            return traderForbidden.Add(npcId);
        }

        public bool CheckTraderAllow(int npcId)
        {
            // Negated lookup: an npc absent from traderForbidden can trade, which is the default
            // state.
            return !traderForbidden.Contains(npcId);
        }

        public void SetInteractiveAllow(int npcId, bool allow)
        {
            if (allow)
            {
                // Uses the same add/remove scheme as SetTraderAllow but does not report whether
                // the state changed.
                interactiveFobidden.Remove(npcId);
            }
            else
            {
                interactiveFobidden.Add(npcId);
            }
        }

        public bool CheckInteractiveAllow(int npcId)
        {
            return !interactiveFobidden.Contains(npcId);
        }
        #endregion

        #region 教程与图鉴
        public void AddGuideOpened(int guide)
        {
            // The Contains check keeps the list free of duplicates while preserving first-open
            // order; Contains is a linear scan over the list.
            if (!guideOpenList.Contains(guide))
            {
                guideOpenList.Add(guide);
            }
        }

        public bool CheckGuideOpened(int guide)
        {
            return guideOpenList.Contains(guide);
        }

        public void AddIllustrationOpened(int characterId)
        {
            // Same duplicate guard as AddGuideOpened, so each id appears once, in unlock order.
            if (!illustrationOpen.Contains(characterId))
            {
                illustrationOpen.Add(characterId);
            }
        }

        public bool CheckIllustrationOpened(int characterId)
        {
            return illustrationOpen.Contains(characterId);
        }
        #endregion

        #region 门
        public void OpenDoor(int doorIndex)
        {
            doorOpenSet.Add(doorIndex);
        }

        public bool CheckDoorOpened(int doorIndex)
        {
            return doorOpenSet.Contains(doorIndex);
        }

        public void AddForbiddenDoor(int doorIndex)
        {
            doorForbiddenSet.Add(doorIndex);
        }

        public void RemoveForbiddenDoor(int doorIndex)
        {
            doorForbiddenSet.Remove(doorIndex);
        }

        public void ClearForbiddenDoor()
        {
            // Removes every door ban at once; opened doors in doorOpenSet are untouched.
            doorForbiddenSet.Clear();
        }

        public bool CheckDoorForbidden(int doorIndex)
        {
            return doorForbiddenSet.Contains(doorIndex);
        }
        #endregion

        #region 电梯
        public void OpenElevator(uint levelId)
        {
            elevatorOpenSet.Add(levelId);
        }

        public void ForbiddenElevator(uint levelId)
        {
            // Bans a level without removing it from elevatorOpenSet, so clearing the ban restores
            // access.
            elevatorForbiddenSet.Add(levelId);
        }

        public void ClearForbiddenElevator()
        {
            // Lifts every elevator ban at once, restoring access to each level still in
            // elevatorOpenSet.
            elevatorForbiddenSet.Clear();
        }

        /// <summary>
        /// 电梯楼层已开放且未被禁用
        /// </summary>
        public bool CheckElevatorOpen(uint levelId)
        {
            // Example: level 3 opened and then forbidden gives true && false = false; after
            // ClearForbiddenElevator it gives true again. A forbidden level that was never opened
            // is false either way.
            return elevatorOpenSet.Contains(levelId) && !elevatorForbiddenSet.Contains(levelId);
        }
        #endregion

        #region 地图（None 表示没有对应地图，不记录）
        public void OpenMapLevel(EMiniMap miniMap)
        {
            if (miniMap != EMiniMap.None)
            {
                mapLevelOpenSet.Add(miniMap);
            }
        }

        public void OpenMapGlobal(EGlobalMap globalMap)
        {
            if (globalMap != EGlobalMap.None)
            {
                mapGlobalOpenSet.Add(globalMap);
            }
        }

        public void OpenMapSecond(ESecondMapType secondMap)
        {
            if (secondMap != ESecondMapType.None)
            {
                mapSecondOpenSet.Add(secondMap);
                // Ties openSecondMap to the first real second map opened; nothing in this class
                // clears the flag again.
                openSecondMap = true;
            }
        }
        #endregion
    }
}
