/*
 * Defines serializable dialog rows: dialog lines and options, their per-language text tables, and
 * conditional, fixed and random murmur lines. The language tables hold only id and text, so every
 * other field comes from the base row. TableService.GetDialogTableByIndex finds the next line
 * using index together with id.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 对话表
    /// </summary>
    [Serializable]
    public class DialogTable : IConfig
    {
        public uint id;
        // 对话组内序号
        public int index;
        public string movie;
        // 0普通 1大对话框
        public int dialogType;
        public uint missionCharacter;
        public uint characterId;
        public string text;
        public uint characterExpression;
        public string smallExpression;
        public string dubName;
        // 0下一句 -1结束 -2射击小游戏 其它为下一句id
        public int nextOperationType;
    }

    /// <summary>
    /// The EnUS, JaJP and ZhCHT variants share this two-field shape for both dialogs and options.
    /// </summary>
    [Serializable]
    public class DialogTable_EnUS : IConfig
    {
        public uint id;
        public string text;
    }

    [Serializable]
    public class DialogTable_JaJP : IConfig
    {
        public uint id;
        public string text;
    }

    [Serializable]
    public class DialogTable_ZhCHT : IConfig
    {
        public uint id;
        public string text;
    }

    /// <summary>
    /// 对话选项表
    /// </summary>
    [Serializable]
    public class DialogOptionTable : IConfig
    {
        public uint id;
        public string text;
        public string attributeCondition;
        public string attributeBuff;
        public int repeatable;
        // 出现在哪些对话之后，分号分隔
        public string dialogIdPre;
        public string dialogIdNext;
        public int missionIcon;
        public int triggerTimePeriod;
        public string chapterCondition;
        public string triggerCondition;
    }

    [Serializable]
    public class DialogOptionTable_EnUS : IConfig
    {
        public uint id;
        public string text;
    }

    [Serializable]
    public class DialogOptionTable_JaJP : IConfig
    {
        public uint id;
        public string text;
    }

    [Serializable]
    public class DialogOptionTable_ZhCHT : IConfig
    {
        public uint id;
        public string text;
    }

    /// <summary>
    /// 条件自语表
    /// </summary>
    [Serializable]
    public class MurmurConditionTable : IConfig
    {
        public uint id;
        public uint characterId;
        public uint characterExpression;
        public string content;
        public uint contentLK;
        public string dubName;
        public float delay;
        public uint weight;
        public float probability;
        public string triggerIn;
        public string triggerOut;
        public string missionCond;
        public uint timePeriod;
        public string chapter;
    }

    /// <summary>
    /// 固定自语表
    /// </summary>
    [Serializable]
    public class MurmurFixedTable : IConfig
    {
        public uint id;
        public uint characterId;
        public uint characterExpression;
        public string content;
        public uint contentLK;
        public string dubName;
        public float delay;
    }

    /// <summary>
    /// 随机自语表
    /// </summary>
    [Serializable]
    public class MurmurRandomTable : IConfig
    {
        public uint id;
        public uint characterId;
        public uint characterExpression;
        public string content;
        public uint contentLK;
        public string dubName;
        public float delay;
        public string chapter;
        public string condition;
        public uint timePeriod;
    }
}
