using System;

namespace LORVETRO
{
    /// <summary>
    /// 发布设置，读自 data/SetupConfig.json
    /// </summary>
    [Serializable]
    public class SetupConfig
    {
        // 开启热更（Lua和资源更新）
        public bool openHotfix;
        // 程序版本号
        public string versionId;
        // 游戏版本：0 正式版，Trial 试玩版；地图资源和任务条件按它开启
        public EVersion gameVersion;
        // 加测试输入组件
        public bool testInput;
        // 允许打开调试面板
        public bool allowDebug;
        // 过审版本
        public bool forAudit;
        // 禁止对话立绘表情
        public bool forbiddenPortraitExpress;
        // 禁止设置按键
        public bool forbiddenSettingKey;
        // 主机认证（TRC）版本
        public bool isTrc;
        // 包名，显示在设置界面并随日志上报
        public string packageName;
        // 显示教程
        public bool showGuide;
        // 上报错误日志
        public bool allowSendLog;
    }
}
