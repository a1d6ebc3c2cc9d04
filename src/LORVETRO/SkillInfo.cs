/*
 * Tracks a character's skill setup: its style, its chosen normal and special skills, its skill
 * points, and strengthen entries. Those entries are keyed by ints shared between ERoleState and
 * EShiLingAttribute values. Each AddStrengthen call raises an entry's equipTime, which
 * SkillStrengthen multiplies into its gains, and levelDic binds at most one id to each level slot.
 * ResetSkill keeps only active skills and gives back every point.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
namespace LORVETRO
{
    [Serializable]
    public class SkillInfo
    {
        /// <summary>
        /// 技能天赋
        /// </summary>

        /// <summary>
        /// 角色类型
        /// </summary>
        public ESkillStyle skillStyle;

        /// <summary>
        /// 普通技能
        /// </summary>
        public ERoleState normalSkill;

        /// <summary>
        /// 特别技能
        /// </summary>
        public ERoleState specialSkill;

        /// <summary>
        /// 剩余点数
        /// </summary>
        public int leftPoint;

        /// <summary>
        /// 总点数
        /// </summary>
        public int totalPoint;

        /// <summary>
        /// 技能加持词条
        /// </summary>
        public Dictionary<int, SkillStrengthen> strengthenDic = new Dictionary<int, SkillStrengthen>();

        /// <summary>
        /// 格子加持词条
        /// </summary>
        public Dictionary<int, int> levelDic = new Dictionary<int, int>();

        /// <summary>
        /// 构造
        /// </summary>
        public SkillInfo(ESkillStyle skillStyle)
        {
            this.skillStyle = skillStyle;
        }

        /// <summary>
        /// 得到技能的名字
        /// </summary>
        public string[] GetSkillName()
        {
            // Generic ERoleState names are the fallback for any style other than 红莲 and 浮叶.
            string normalSkillName = normalSkill.ToString();
            string specialSkillName = specialSkill.ToString();
            switch (skillStyle)
            {
                case ESkillStyle.红莲:
                    // The same numeric value is cast to this style's own enum so ToString gives
                    // that enum's member name; a value the enum does not define prints as its
                    // number.
                    normalSkillName = ((RoleStateHongLian)normalSkill).ToString();
                    specialSkillName = ((RoleStateHongLian)specialSkill).ToString();
                    break;

                case ESkillStyle.浮叶:
                    normalSkillName = ((RoleStateFuYe)normalSkill).ToString();
                    specialSkillName = ((RoleStateFuYe)specialSkill).ToString();
                    break;
            }
            return new string[] { normalSkillName, specialSkillName };
        }

        /// <summary>
        /// 是否开启了该技能
        /// </summary>
        public bool CheckSkillOpen(ERoleState roleState)
        {
            // Reads the same dictionary as CheckAttributeOpen; only the key's int value matters.
            return strengthenDic.ContainsKey((int)roleState);
        }

        /// <summary>
        /// 是否开启了该能力
        /// </summary>
        public bool CheckAttributeOpen(EShiLingAttribute attribute)
        {
            return strengthenDic.ContainsKey((int)attribute);
        }

        /// <summary>
        /// Returns opened entries that FTHelper.IsPassiveSkill accepts, in dictionary order.
        /// </summary>
        public List<ERoleState> GetPassiveSkills()
        {
            List<ERoleState> passiveSkills = new List<ERoleState>();
            foreach (KeyValuePair<int, SkillStrengthen> pair in strengthenDic)
            {
                ERoleState roleState = (ERoleState)pair.Key;
                if (FTHelper.IsPassiveSkill(roleState))
                {
                    passiveSkills.Add(roleState);
                }
            }
            return passiveSkills;
        }

        /// <summary>
        /// 得到词条加持
        /// </summary>
        /// <param name="skillOrAttributeId"></param>
        public SkillStrengthen GetStrengthen(int skillOrAttributeId)
        {
            if (strengthenDic.ContainsKey(skillOrAttributeId))
            {
                return strengthenDic[skillOrAttributeId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 增加词条
        /// </summary>
        /// <param name="skillOrAttributeId"></param>
        /// <param name="gain1"></param>
        /// <param name="gain2"></param>
        /// <param name="level"></param>
        /// <param name="checkLevel"></param>
        public void AddStrengthen(int skillOrAttributeId, float gain1 = 0, float gain2 = 0, int level = 0, bool checkLevel = false)
        {
            // With checkLevel set and a positive level, the first id added at a level claims that
            // slot. A later call with a different id at that level is ignored entirely, while the
            // same id goes on to raise its count.
            if (level > 0 && checkLevel)
            {
                if (levelDic.ContainsKey(level))
                {
                    if (levelDic[level] != skillOrAttributeId)
                    {
                        return;
                    }
                }
                else
                {
                    levelDic.Add(level, skillOrAttributeId);
                }
            }
            if (!strengthenDic.ContainsKey(skillOrAttributeId))
            {
                // gain1 and gain2 are kept only when the entry is first created, and later calls
                // ignore them. Example: AddStrengthen(7, 0.1f) twice leaves equipTime at 2, so
                // GetStrengthenValue1 returns 0.2.
                strengthenDic.Add(skillOrAttributeId, new SkillStrengthen(skillOrAttributeId, gain1, gain2));
            }
            strengthenDic[skillOrAttributeId].equipTime++;
        }

        /// <summary>
        ///  重置技能
        /// </summary>
        public void ResetSkill()
        {
            // Keeps only entries that FTHelper.IsActiveSkill accepts, with their equipTime intact.
            // It then frees every level slot and sets leftPoint back to totalPoint.
            Dictionary<int, SkillStrengthen> tempDic = new Dictionary<int, SkillStrengthen>();
            foreach (KeyValuePair<int, SkillStrengthen> pair in strengthenDic)
            {
                if (FTHelper.IsActiveSkill((ERoleState)pair.Key))
                {
                    tempDic.Add(pair.Key, pair.Value);
                }
            }
            strengthenDic = tempDic;
            levelDic.Clear();
            leftPoint = totalPoint;
        }

        /// <summary>
        /// 得到某个格子上的加持词条
        /// </summary>
        public int GetLevelItem(int level, bool checkLevel)
        {
            // Returns 0 when checkLevel is false or the slot is empty.
            if (checkLevel && levelDic.ContainsKey(level))
            {
                return levelDic[level];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 得到技能的等级
        /// </summary>
        public int GetSkillLevel(ERoleState roleState)
        {
            if (strengthenDic.ContainsKey((int)roleState))
            {
                // The level is how many times AddStrengthen reached this id; a skill that was
                // never opened gives 0.
                return strengthenDic[(int)roleState].equipTime;
            }
            else
            {
                return 0;
            }
        }

        public void AddPoint(int point)
        {
            // Raises both values, so points granted here are also refunded by ResetSkill.
            this.leftPoint += point;
            this.totalPoint += point;
        }
    }

    [Serializable]
    public class SkillStrengthen
    {
        public int skillOrAttributeId;
        /// <summary>
        /// Starts at 0, and AddStrengthen raises it to 1 right after it creates the entry.
        /// </summary>
        public int equipTime;
        public float strengthenValue1;
        public float strengthenValue2;

        public SkillStrengthen(int skillOrAttributeId,
            float strengthenValue1, float strengthenValue2)
        {
            this.skillOrAttributeId = skillOrAttributeId;
            this.strengthenValue1 = strengthenValue1;
            this.strengthenValue2 = strengthenValue2;
        }

        /// <summary>
        /// 得到值1-实际值要乘以等级
        /// </summary>
        public float GetStrengthenValue1()
        {
            // For example, a strengthenValue1 of 0.5 at equipTime 3 gives 1.5.
            return strengthenValue1 * equipTime;
        }

        /// <summary>
        /// 得到值2-实际值要乘以等级
        /// </summary>
        public float GetStrengthenValue2()
        {
            return strengthenValue2 * equipTime;
        }
    }
}
