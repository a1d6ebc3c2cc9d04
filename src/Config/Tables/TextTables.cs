/*
 * Declares row classes for text tables. TextTable pairs source text with an LK id. The other Text*
 * tables hold only LK ids, keyed by a weapon-strengthen id, a mission id or a mission-group id.
 * The eight language classes below share one two-field layout, with a Normal table and a Special
 * table per language.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 文本表（简体中文原文+语言键）
    /// </summary>
    [Serializable]
    public class TextTable : IConfig
    {
        public uint id;
        public string text;
        public uint textLK;
    }

    /// <summary>
    /// 武器强化文本，id = 武器id * 100 + 强化id
    /// </summary>
    [Serializable]
    public class TextEquipStrengthenTable : IConfig
    {
        /// <summary>
        /// Worked example: weapon 11 with strengthen id 3 gives 11 * 100 + 3 = 1103. The scheme
        /// stays unique only while strengthen ids remain below 100.
        /// </summary>
        public uint id;
        public uint nameLK;
        public uint describeLK;
    }

    /// <summary>
    /// 任务文本，id为任务id
    /// </summary>
    [Serializable]
    public class TextMissionTable : IConfig
    {
        public uint id;
        public uint tipSimpleLK;
        public uint tipDetailLK;
        /// <summary>
        /// The four finished tips are separate fields rather than an array, so a mission has room
        /// for at most four.
        /// </summary>
        public uint tipFinished1LK;
        public uint tipFinished2LK;
        public uint tipFinished3LK;
        public uint tipFinished4LK;
    }

    /// <summary>
    /// 任务组文本，id为任务组id
    /// </summary>
    [Serializable]
    public class TextMissionGroupTable : IConfig
    {
        public uint id;
        public uint nameLK;
        public uint clientLK;
        public uint logCloseLK;
    }

    // 多语言文本：Normal为UI文本（EUIText/EUIString及各表的LK），Special优先覆盖
    [Serializable]
    public class ZhCHS_Normal : IConfig
    {
        public uint id;
        public string Content;
    }

    /// <summary>
    /// Has the same fields as ZhCHS_Normal but is a separate class, so it forms its own IConfig
    /// table type.
    /// </summary>
    [Serializable]
    public class ZhCHS_Special : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class ZhCHT_Normal : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class ZhCHT_Special : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class EnUS_Normal : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class EnUS_Special : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class JaJP_Normal : IConfig
    {
        public uint id;
        public string Content;
    }

    [Serializable]
    public class JaJP_Special : IConfig
    {
        public uint id;
        public string Content;
    }
}
