using System.Collections.Generic;
using System;
namespace LORVETRO
{
    [Serializable]
    public class TowerData
    {
        /// <summary>
        /// 选中的index
        /// </summary>
        public int selectedIndex;

        /// <summary>
        /// 数据
        /// </summary>
        public List<TowerConfig> list = new List<TowerConfig>();

        /// <summary>
        /// Returns the first config whose level matches, or null. If two configs share a level, the
        /// later one is never returned.
        /// </summary>
        public TowerConfig GetConfig(int level)
        {
            foreach (TowerConfig towerConfig in list)
            {
                if (towerConfig.level == level)
                {
                    return towerConfig;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A tower level's waves and count per wave, with min/max ranges for level and fighting power.
    /// </summary>
    [Serializable]
    public class TowerConfig : ClonableObject
    {
        /// <summary>
        /// 层级
        /// </summary>
        public int level;

        /// <summary>
        /// 波数
        /// </summary>
        public int batch;

        /// <summary>
        /// 每波数量
        /// </summary>
        public int num;

        /// <summary>
        /// 最小等级
        /// </summary>
        public int minLv;

        /// <summary>
        /// 最大等级
        /// </summary>
        public int maxLv;

        /// <summary>
        /// 最小战力
        /// </summary>
        public int minFighting;

        /// <summary>
        /// 最大战力
        /// </summary>
        public int maxFighting;
    }
}
