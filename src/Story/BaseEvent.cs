using System;

namespace LORVETRO
{
    /// <summary>
    /// 演出事件基类（EventData.events 中保存，BinaryFormatter 存取）
    /// </summary>
    [Serializable]
    public class BaseEvent : ClonableObject
    {
        /// <summary>
        /// 事件类别，决定 ExecuteEvent 的分发
        /// </summary>
        public MyEventType type = MyEventType.None;

        /// <summary>
        /// 事件名称（运行状态显示）
        /// </summary>
        public string name = "";

        /// <summary>
        /// 开始前的延迟（秒）
        /// </summary>
        public float Delay;

        /// <summary>
        /// 执行后的等待时间（秒）
        /// </summary>
        public float RunTime;

        /// <summary>
        /// 开关：[0] 编辑器使用，[1] 选中播放（playSelected 时只播放选中的事件），[2] 顺序执行（等延迟和运行时间结束才执行下一个，否则另开协程延迟执行）
        /// </summary>
        public bool[] bools = new bool[3];

        /// <summary>
        /// 只在测试演出模式下运行
        /// </summary>
        public bool debugMode;

        /// <summary>
        /// 试玩版中不运行
        /// </summary>
        public bool demoDisable;

        public BaseEvent()
        { }

        /// <summary>
        /// 复制基础参数（切换事件类别时使用）
        /// </summary>
        public BaseEvent(BaseEvent d)
        {
            type = d.type;
            name = d.name;
            Delay = d.Delay;
            RunTime = d.RunTime;
            bools = (bool[])d.bools.Clone();
            debugMode = d.debugMode;
            demoDisable = d.demoDisable;
        }
    }
}
