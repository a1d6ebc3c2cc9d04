/*
 * Holds the saved state of players and enemies and the buff bookkeeping they share. PlayerInfo and
 * EnemyInfo both inherit RoleInfo. RoleInfo's buffDic maps a buff id to the live instances of that
 * buff, each keyed by a generated name that is also passed to the RoleCharacter UI calls, so
 * adding and removing instances through RoleInfo keeps the dictionary and the buff icons and
 * colours in step. PlayerInfo combines its attributes, equipment looked up in SaveData and current
 * buffs into max HP and an attack rate. PocketInfo and OrnamentInfo keep slot lists of item ids,
 * where 0 marks an empty slot, next to a cache of the matching tables.
 */
using System;
using System.Collections.Generic;

namespace LORVETRO
{
    [Serializable]
    public class PlayerData
    {
        public int goldCoin;
        public int keLevel;
        public float keCount;
        public int stopTimeCount;
        public int stopTimeMax;
        public Dictionary<EPlayerId, PlayerInfo> infoDic = new Dictionary<EPlayerId, PlayerInfo>();
        public HashSet<RoleStateShiLing> keSkillSet = new HashSet<RoleStateShiLing>();
    }

    [Serializable]
    public class PlayerInfo : RoleInfo
    {
        public EPlayerId playerId;
        public PlayerAttribute attr;
        public uint weaponId;
        public uint refitId;
        public float harmCount; //累计伤害
        public OrnamentInfo ornament;
        public PocketInfo pocket;
        public SkillInfo skill;

        public PlayerInfo(EPlayerId playerId)
        {
            this.playerId = playerId;
        }

        /// <summary>
        /// Max HP is base plus addition plus the HpMax of the equipment under refitId, then scaled
        /// by the summed rates. Example: HPBase 100, HPAddition 20 and refit HpMax 30 give 150;
        /// HPRateAddition 0.1 plus an EBuff.烤肉干 hpRate of 0.1 gives addRate 0.2, and RoundToInt(150
        /// × 1.2) = 180. A zero or negative addRate leaves the sum unscaled.
        /// </summary>
        public int GetMaxHp(SaveData saveData)
        {
            int weaponHpMax = 0;
            // A refitId of 0 skips the lookup, and a missing WeaponInfo or equipAttribute also
            // counts as 0.
            if (refitId > 0)
            {
                WeaponInfo weaponInfo = saveData.weaponData.GetInfo((int)playerId, refitId);
                if (weaponInfo != null)
                {
                    Equip equip = weaponInfo.equipAttribute;
                    weaponHpMax = equip == null ? 0 : equip.HpMax;
                }
            }

            float addRate = attr.HPRateAddition;
            // GetBuff returns null when EBuff.烤肉干 is absent or stacked more than once, and its
            // hpRate is then not added.
            BuffInfo buff = GetBuff(EBuff.烤肉干);
            if (buff != null)
            {
                addRate += buff.table.hpRate;
            }

            int hpMax = attr.HPBase + attr.HPAddition + weaponHpMax;
            if (addRate > 0)
            {
                return UnityEngine.Mathf.RoundToInt(hpMax * (1 + addRate));
            }
            return hpMax;
        }

        /// <summary>
        /// Returns an additive rate: the AtkBuff of the equipment under weaponId, plus that under
        /// refitId, plus attr.ATKRateAddition. An id of 0 or a failed lookup adds 0. Buff bonuses
        /// are not included; GetBuffAttack gives those.
        /// </summary>
        public float GetAttackBuff(SaveData saveData)
        {
            float weaponBuff = 0;
            if (weaponId > 0)
            {
                WeaponInfo weaponInfo = saveData.weaponData.GetInfo((int)playerId, weaponId);
                if (weaponInfo != null)
                {
                    Equip equip = weaponInfo.equipAttribute;
                    weaponBuff = equip == null ? 0 : equip.AtkBuff;
                }
            }

            float refitBuff = 0;
            if (refitId > 0)
            {
                WeaponInfo weaponInfo = saveData.weaponData.GetInfo((int)playerId, refitId);
                if (weaponInfo != null)
                {
                    Equip equip = weaponInfo.equipAttribute;
                    refitBuff = equip == null ? 0 : equip.AtkBuff;
                }
            }

            float attrBuff = attr.ATKRateAddition;
            return weaponBuff + refitBuff + attrBuff;
        }
    }

    [Serializable]
    public class EnemyInfo : RoleInfo
    {
        public EnemyAttribute attr;
        public EnemyTableFix table;

        /// <summary>
        /// hpKeRate is a fraction cut from the level's HP and Ke bases after the table values are
        /// loaded and FullKe has run, and 0 skips the cut. Example: hpKeRate 0.25 with HPBase 200
        /// gives RoundToInt(200 × 0.75) = 150.
        /// </summary>
        public EnemyInfo(int characterId, int level, float hpKeRate)
        {
            attr = new EnemyAttribute(characterId);

            table = FTConfig.GetEnemyTable(characterId, level);
            attr.InitLevelAttribute(table);

            attr.FullKe();

            if (hpKeRate != 0)
            {
                attr.HPBase = UnityEngine.Mathf.RoundToInt(attr.HPBase * (1 - hpKeRate));
                attr.KeBase = UnityEngine.Mathf.RoundToInt(attr.KeBase * (1 - hpKeRate));
            }
        }
    }

    [Serializable]
    public class RoleInfo : ClonableObject
    {
        /// <summary>
        /// The outer key is the buff id (the EBuff value as uint), and the inner key is the
        /// instance name built in AddBuff as id + "-" + stamp. DeleteBuff(BuffInfo) can leave an
        /// inner dictionary empty, so a present key alone does not mean the buff is active.
        /// </summary>
        public Dictionary<uint, Dictionary<string, BuffInfo>> buffDic = new Dictionary<uint, Dictionary<string, BuffInfo>>();

        /// <summary>
        /// Requires a non-empty inner dictionary, because emptied entries stay in buffDic.
        /// </summary>
        public bool HasBuff(EBuff eBuff)
        {
            uint targetId = (uint)eBuff;
            return buffDic.ContainsKey(targetId) && buffDic[targetId].Count > 0;
        }

        public bool HasDeBuff()
        {
            if (buffDic.Count == 0)
            {
                return false;
            }

            foreach (var buffEntry in buffDic)
            {
                foreach (var infoEntry in buffEntry.Value)
                {
                    if (infoEntry.Value.table.buffType == 2) //负面buff
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the instance only when exactly one is stored. Zero or several stacks both give
        /// null, so stacked buffs are read with GetBuffStack or GetBuffCount.
        /// </summary>
        public BuffInfo GetBuff(EBuff eBuff)
        {
            uint targetId = (uint)eBuff;
            if (buffDic.ContainsKey(targetId))
            {
                var buffList = buffDic[targetId];
                if (buffList.Count == 0 || buffList.Count > 1)
                {
                    return null;
                }
                foreach (var item in buffList.Values)
                {
                    return item;
                }
            }
            return null;
        }

        public int GetBuffCount(EBuff eBuff)
        {
            uint targetId = (uint)eBuff;
            if (buffDic.ContainsKey(targetId))
            {
                return buffDic[targetId].Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns a new list, which is empty if the buff is absent, so callers can change it
        /// without touching buffDic.
        /// </summary>
        public List<BuffInfo> GetBuffStack(EBuff eBuff)
        {
            List<BuffInfo> buffStack = new List<BuffInfo>();
            uint targetId = (uint)eBuff;
            if (buffDic.ContainsKey(targetId))
            {
                Dictionary<string, BuffInfo> buffList = buffDic[targetId];
                buffStack.AddRange(buffList.Values);
            }
            return buffStack;
        }

        /// <summary>
        /// Adds one instance while the buff has fewer than stackCount. When the stack is full and
        /// its table time is above 0, every existing instance gets the new buffData and an extended
        /// UI instead, and null is returned. Example: with stackCount 3, three timed instances are
        /// all refreshed; with two, a third is added and nothing is refreshed. A full stack of an
        /// untimed buff is left unchanged and also returns null.
        /// </summary>
        public BuffInfo AddBuff(EBuff eBuff, RoleCharacter roleCharacter, Character releaser, int stackCount, params object[] buffData)
        {
            uint targetId = (uint)eBuff;
            bool add = true;
            if (buffDic.ContainsKey(targetId))
            {
                var buffList = buffDic[targetId];
                int count = buffList.Count;
                add = count < stackCount;
                if (count > 0)
                {
                    BuffTable table = null;
                    bool timeBuff = false;
                    foreach (var item in buffList.Values)
                    {
                        if (table == null)
                        {
                            table = item.table;
                            timeBuff = table.time > 0 && count >= stackCount;
                        }
                        if (timeBuff)
                        {
                            item.SetBuffData(buffData);
                            roleCharacter.ExtendBuffUI(item.goName);
                        }
                    }
                }
            }

            if (add)
            {
                var buffTable = TableService.GetBuffTable(targetId);
                BuffInfo buffInfo = new BuffInfo(buffTable);
                buffInfo.SetBuffData(buffData);

                if (!buffDic.ContainsKey(buffTable.id))
                {
                    buffDic.Add(buffTable.id, new Dictionary<string, BuffInfo>());
                }

                // The name joins the buff id and the current file time, raised by 1 until it is
                // unused for this buff. Two instances added in the same tick therefore get "id-N"
                // and "id-(N+1)". The same name goes to the UI, so DeleteBuff can later remove
                // both.
                long stamp = System.DateTime.Now.ToFileTime();
                while (buffDic[buffTable.id].ContainsKey(buffTable.id + "-" + stamp))
                {
                    stamp++;
                }
                buffInfo.goName = buffTable.id + "-" + stamp;
                buffDic[buffTable.id].Add(buffInfo.goName, buffInfo);

                roleCharacter.BuffColorBegin((EBuff)targetId);
                roleCharacter.CreateBuffUI(buffInfo, releaser);
                roleCharacter.Log("新增Buff" + ((EBuff)targetId).ToString(), UnityEngine.LogType.Log);
                if (eBuff == EBuff.醉酒)
                {
                    roleCharacter.ShowExpress(ECharacterExpress.醉酒);
                }
                return buffInfo;
            }
            return null;
        }

        /// <summary>
        /// Removes one instance and its UI. The colour effect ends only when no instance of the id
        /// is left, and the empty inner dictionary is kept.
        /// </summary>
        public void DeleteBuff(BuffInfo buffInfo, RoleCharacter roleCharacter)
        {
            uint eBuffId = buffInfo.id;
            string buffName = buffInfo.goName;
            if (buffDic.ContainsKey(eBuffId))
            {
                if (buffDic[eBuffId].ContainsKey(buffName))
                {
                    buffDic[eBuffId].Remove(buffName);
                    roleCharacter.RemoveBuffUI(eBuffId, buffName);
                }
                if (buffDic[eBuffId].Count == 0)
                {
                    roleCharacter.BuffColorEnd((EBuff)eBuffId);
                }
            }
        }

        /// <summary>
        /// Removes the UI of every instance, empties the id's dictionary and ends its colour
        /// effect. An id that was never added is ignored.
        /// </summary>
        public void DeleteBuff(uint buffId, RoleCharacter roleCharacter)
        {
            if (buffDic.ContainsKey(buffId))
            {
                foreach (var item in buffDic[buffId].Keys)
                {
                    roleCharacter.RemoveBuffUI(buffId, item);
                }
                buffDic[buffId].Clear();
                roleCharacter.BuffColorEnd((EBuff)buffId);
            }
        }

        /// <summary>
        /// Any buff id with at least one instance of buffType 2 is dropped from buffDic as a whole.
        /// Ids are collected first and removed after the scan, because removing from a Dictionary
        /// while enumerating it throws InvalidOperationException.
        /// </summary>
        public void ClearAllDeBuff(RoleCharacter roleCharacter)
        {
            if (buffDic.Count == 0)
            {
                return;
            }

            List<uint> buffIdList = new List<uint>();
            foreach (var buffEntry in buffDic)
            {
                bool remove = false;
                uint buffId = buffEntry.Key;
                foreach (var infoEntry in buffEntry.Value)
                {
                    if (infoEntry.Value.table.buffType == 2) //负面buff
                    {
                        remove = true;
                        var goName = infoEntry.Key;
                        roleCharacter.RemoveBuffUI(buffId, goName);
                    }
                }

                if (remove)
                {
                    buffIdList.Add(buffId);
                }
            }

            foreach (uint idRemove in buffIdList)
            {
                roleCharacter.BuffColorEnd((EBuff)idRemove);
                buffDic.Remove(idRemove);
            }
        }

        /// <summary>
        /// Each of the four listed ids that is present has the UI of all its instances removed, and
        /// then its whole entry is dropped after the scan, as in ClearAllDeBuff.
        /// </summary>
        public void ClearPoinsonDeBuff(RoleCharacter roleCharacter)
        {
            if (buffDic.Count == 0)
            {
                return;
            }

            List<uint> buffIdList = new List<uint>();
            foreach (var buffEntry in buffDic)
            {
                uint buffId = buffEntry.Key;
                if (buffId == 12 || buffId == 11 || buffId == 16 || buffId == 18)
                    //中毒、流血
                {
                    buffIdList.Add(buffId);
                    foreach (var infoEntry in buffEntry.Value)
                    {
                        var goName = infoEntry.Key;
                        roleCharacter.RemoveBuffUI(buffId, goName);
                    }
                }
            }

            foreach (uint idRemove in buffIdList)
            {
                roleCharacter.BuffColorEnd((EBuff)idRemove);
                buffDic.Remove(idRemove);
            }
        }

        /// <summary>
        /// Adds each instance's own attackBuff and its table's atkBuff, so stacks add up: two
        /// instances with table atkBuff 0.1 give 0.2. GetBuffDef does the same for defence.
        /// </summary>
        public float GetBuffAttack()
        {
            float result = 0;
            if (buffDic.Count > 0)
            {
                foreach (var buffList in buffDic.Values)
                {
                    foreach (var buffInfo in buffList.Values)
                    {
                        result += buffInfo.attackBuff;
                        if (buffInfo.table.atkBuff != 0)
                        {
                            result += buffInfo.table.atkBuff;
                        }
                    }
                }
            }
            return result;
        }

        public float GetBuffDef()
        {
            float result = 0;
            if (buffDic.Count > 0)
            {
                foreach (var buffList in buffDic.Values)
                {
                    foreach (var buffInfo in buffList.Values)
                    {
                        result += buffInfo.defBuff;
                        if (buffInfo.table.defBuff != 0)
                        {
                            result += buffInfo.table.defBuff;
                        }
                    }
                }
            }
            return result;
        }
    }

    [Serializable]
    public class PocketInfo
    {
        /// <summary>
        /// Holds one entry per slot, and 0 is an empty slot.
        /// </summary>
        public List<uint> idList = new List<uint>();
        public int slotCount = 1;
        /// <summary>
        /// Not serialized, so it is not saved with idList. It must be filled again before
        /// GetTableList, which indexes it for every non-zero id.
        /// </summary>
        [NonSerialized]
        public Dictionary<uint, ItemTable> tableDic;

        public PocketInfo(int slot)
        {
            slotCount = slot;
            for (int i = 0; i < slotCount; i++)
            {
                idList.Add(0);
            }

            tableDic = new Dictionary<uint, ItemTable>();
        }

        public bool CheckContain(uint eItemId)
        {
            foreach (var item in idList)
            {
                if (item == eItemId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckSlotExtendable()
        {
            return slotCount < FTConfig.maxSnackSlot;
        }

        public void ExtendSlot(int num)
        {
            slotCount += num;
            if (slotCount > FTConfig.maxSnackSlot)
            {
                slotCount = FTConfig.maxSnackSlot;
            }

            for (int i = 0; i < num; i++)
            {
                idList.Add(0);
            }
        }

        /// <summary>
        /// Clears any other slot holding the same id so the item sits in one slot, then overwrites
        /// index. Example: [5, 0, 7] with SetPocket(2, item 5) becomes [0, 0, 5]; item 7's table
        /// stays cached.
        /// </summary>
        public void SetPocket(int index, ItemTable table)
        {
            for (int i = 0; i < idList.Count; i++)
            {
                if (idList[i] == table.id)
                {
                    idList[i] = 0;
                }
            }

            idList[index] = table.id;

            if (!tableDic.ContainsKey(table.id))
            {
                tableDic[table.id] = table;
            }
        }

        /// <summary>
        /// Walks the slots in order and stops at the first one that already holds this id, leaving
        /// everything unchanged, or that is empty, which it fills. When there is no empty slot the
        /// item is not placed, but its table is still cached.
        /// </summary>
        public void AddPocket(ItemTable table)
        {
            for (int i = 0; i < idList.Count; i++)
            {
                if (idList[i] == table.id)
                {
                    return;
                }
                if (idList[i] == 0)
                {
                    idList[i] = table.id;
                    break;
                }
            }

            if (!tableDic.ContainsKey(table.id))
            {
                tableDic[table.id] = table;
            }
        }

        public void RemovePocketByIndex(int index)
        {
            if (tableDic.ContainsKey(idList[index]))
            {
                tableDic.Remove(idList[index]);
            }

            idList[index] = 0;
        }

        public List<ItemTable> GetTableList()
        {
            List<ItemTable> tableList = new List<ItemTable>();
            foreach (var item in idList)
            {
                if (item > 0)
                {
                    tableList.Add(tableDic[item]);
                }
            }
            return tableList;
        }

        public ItemTable GetItemById(EItemId eItemId)
        {
            if (tableDic.ContainsKey((uint)eItemId))
            {
                return tableDic[(uint)eItemId];
            }
            return null;
        }

        /// <summary>
        /// Only the upper bound is checked. An empty slot gives id 0, which returns null unless 0
        /// is in tableDic.
        /// </summary>
        public ItemTable GetItemByIndex(int index)
        {
            if (idList.Count > index)
            {
                var eItemId = idList[index];
                return GetItemById((EItemId)eItemId);
            }
            return null;
        }
    }

    [Serializable]
    public class OrnamentInfo
    {
        public List<uint> idList = new List<uint>();
        public int slotCount = 1;
        [NonSerialized]
        public Dictionary<uint, OrnamentTable> tableDic;

        public OrnamentInfo(int slot)
        {
            slotCount = slot;
            for (int i = 0; i < slotCount; i++)
            {
                idList.Add(0);
            }

            tableDic = new Dictionary<uint, OrnamentTable>();
        }

        public bool CheckContain(uint eItemId)
        {
            foreach (var item in idList)
            {
                if (item == eItemId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckSlotExtendable()
        {
            return slotCount < FTConfig.maxOrnamentSlot;
        }

        public void ExtendSlot(int num)
        {
            slotCount += num;
            if (slotCount > FTConfig.maxOrnamentSlot)
            {
                slotCount = FTConfig.maxOrnamentSlot;
            }

            for (int i = 0; i < num; i++)
            {
                idList.Add(0);
            }
        }

        public void SetOrnament(int index, OrnamentTable table)
        {
            for (int i = 0; i < idList.Count; i++)
            {
                if (idList[i] == table.id)
                {
                    idList[i] = 0;
                }
            }

            idList[index] = table.id;

            if (!tableDic.ContainsKey(table.id))
            {
                tableDic[table.id] = table;
            }
        }

        /// <summary>
        /// Fills the first empty slot, and when every slot is taken the ornament replaces slot 0.
        /// Example: [3, 4] with ornament 9 becomes [9, 4]. Other slots holding the same id are not
        /// cleared here.
        /// </summary>
        public void SetOrnament(OrnamentTable table)
        {
            bool apply = false;
            for (int i = 0; i < idList.Count; i++)
            {
                if (idList[i] == 0)
                {
                    idList[i] = table.id;
                    apply = true;
                    break;
                }
            }

            if (!apply)
            {
                idList[0] = table.id;
            }

            if (!tableDic.ContainsKey(table.id))
            {
                tableDic[table.id] = table;
            }
        }

        public void RemoveOrnament(int index)
        {
            if (tableDic.ContainsKey(idList[index]))
            {
                tableDic.Remove(idList[index]);
            }

            idList[index] = 0;
        }

        /// <summary>
        /// Every non-zero id needs an entry in tableDic, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public List<OrnamentTable> GetTableList()
        {
            List<OrnamentTable> tableList = new List<OrnamentTable>();
            foreach (var item in idList)
            {
                if (item > 0)
                {
                    tableList.Add(tableDic[item]);
                }
            }
            return tableList;
        }

        public OrnamentTable GetOrnamentById(EItemId eItemId)
        {
            if (tableDic.ContainsKey((uint)eItemId))
            {
                return tableDic[(uint)eItemId];
            }
            return null;
        }

        public OrnamentTable GetOrnamentByIndex(int index)
        {
            if (idList.Count > index)
            {
                var eItemId = idList[index];
                return GetOrnamentById((EItemId)eItemId);
            }
            return null;
        }
    }
}
