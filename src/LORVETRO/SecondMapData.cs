using System.Collections.Generic;
using System;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Per-map second-map layouts keyed by map type, plus the type last selected.
    /// </summary>
    [Serializable]
    public class SecondMapData
    {
        /// <summary>
        /// 最后点击的地图类型
        /// </summary>
        public ESecondMapType selectedMapType;

        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<ESecondMapType, SecondMapConfig> data = new Dictionary<ESecondMapType, SecondMapConfig>();

        /// <summary>
        /// 得到某个二级地图的配置
        /// </summary>
        public SecondMapConfig GetConfig(ESecondMapType secondMapType)
        {
            // Returns null when that map type has no config.
            if (data.ContainsKey(secondMapType))
            {
                return data[secondMapType];
            }
            return null;
        }
    }

    [Serializable]
    public class SecondMapConfig
    {
        public ESecondMapType mapType;
        /// <summary>
        /// Holds every node of the map. Nodes also reference each other through next, Father and
        /// line ends, and lookups here scan linearly and return the first match.
        /// </summary>
        public List<SecondMapNode> all = new List<SecondMapNode>();

        /// <summary>
        /// 根据id，得到指定的节点
        /// </summary>
        public SecondMapNode GetMapNode(int id)
        {
            foreach (SecondMapNode node in all)
            {
                if (node.id == id)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 得到起始节点
        /// </summary>
        public SecondMapNode GetStartNode()
        {
            // Returns the first flagged node, or null when none is flagged.
            foreach (SecondMapNode node in all)
            {
                if (node.isStartNode)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置起始节点
        /// </summary>
        public void SetStartNode(SecondMapNode node)
        {
            // Matches by id, not by reference. Every node is unflagged first, so if node's id is
            // absent from all, no start node remains. node must not be null.
            foreach (SecondMapNode item in all)
            {
                item.isStartNode = false;
                if (item.id == node.id)
                {
                    item.isStartNode = true;
                }
            }
        }
    }

    /// <summary>
    /// 地图节点
    /// </summary>
    [Serializable]
    public class SecondMapNode
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public SecondMapNode Father { get; set; }

        /// <summary>
        /// 节点对象
        /// </summary>
        [field: NonSerialized]
        public GameObject Obj { get; set; }

        /// <summary>
        /// 节点id
        /// </summary>
        public int id;

        /// <summary>
        /// 对应地图id
        /// </summary>
        public string mapIdStr;

        /// <summary>
        /// mapNode名字
        /// </summary>
        public string name = "未命名";

        /// <summary>
        /// 图标
        /// </summary>
        public int icoid;

        /// <summary>
        /// 位置
        /// </summary>
        public SVector3 pos;

        /// <summary>
        /// 大小
        /// </summary>
        public SVector3 scale;

        /// <summary>
        /// 后置节点
        /// </summary>
        public List<SecondMapNode> next = new List<SecondMapNode>();

        /// <summary>
        /// 向后的连线，与next对应
        /// </summary>
        public List<SecondMapLine> lines = new List<SecondMapLine>();

        /// <summary>
        /// 上边的遮罩
        /// </summary>
        public List<SecondMapNodeMask> masks = new List<SecondMapNodeMask>();

        /// <summary>
        /// 解锁条件
        /// </summary>
        public string unLockCondition = "";

        /// <summary>
        /// 触发动画编号
        /// </summary>
        public string triggerMovie = "";

        /// <summary>
        /// 是否起始节点
        /// </summary>
        public bool isStartNode;

        /// <summary>
        /// 是否是探索节点
        /// </summary>
        public bool isExplore;
    }

    /// <summary>
    /// 节点遮罩
    /// </summary>
    [Serializable]
    public class SecondMapNodeMask
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public SecondMapNode Father { get; set; }

        /// <summary>
        /// 节点对象
        /// </summary>
        [field: NonSerialized]
        public GameObject Obj { get; set; }

        /// <summary>
        /// 节点id
        /// </summary>
        public int id;

        /// <summary>
        /// mapNode名字
        /// </summary>
        public string name = "未命名";

        /// <summary>
        /// 图标
        /// </summary>
        public int icoid;

        /// <summary>
        /// 位置
        /// </summary>
        public SVector3 pos;

        /// <summary>
        /// 大小
        /// </summary>
        public SVector3 scale;

        /// <summary>
        /// 方向
        /// </summary>
        public SVector3 direction = SVector3.zero;

        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool isLock = true;
    }

    /// <summary>
    /// 连线
    /// </summary>
    [Serializable]
    public class SecondMapLine
    {
        /// <summary>
        /// Line graphics fields. Obj below is not serialized and is null after loading until
        /// reassigned.
        /// </summary>
        public int icoid;
        public SVector3 pos;
        public SVector3 scale;
        public SVector3 rotation;
        public bool hide;

        /// <summary>
        /// 自己的节点
        /// </summary>
        public SecondMapNode selfNode;

        /// <summary>
        /// 连线指向的节点
        /// </summary>
        public SecondMapNode lineToNode;

        /// <summary>
        /// 连线对象
        /// </summary>
        [field: NonSerialized]
        public GameObject Obj { get; set; }

        /// <summary>
        /// 路点位置
        /// </summary>
        public SVector3[] roadPoss;

        /// <summary>
        /// 路点格子数目
        /// </summary>
        public int roadPosNum;
    }
}
