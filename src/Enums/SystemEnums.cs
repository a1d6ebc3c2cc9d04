namespace LORVETRO
{
    // 存档里的语言
    // 0 为简体中文（SaveService 判断 language == 0），值各不相同（UISetUp 以名称为键逐个加入）
    // 名称文本 EUIText.简体中文 + 值
    public enum ELanguageName
    {
        简体中文 = 0,
        英语 = 1,
        日语 = 2,
        繁体中文 = 3,
        韩语 = 4,
        English = 5,
        简中 = 6
    }

    // 由 ELanguageName 强转后取名字作本地化资源目录，值与 ELanguageName 对应
    public enum ELanguageCode
    {
        ZhCHS = 0,
        EnUS = 1,
        JaJP = 2,
        ZhCHT = 3
    }

    public enum EWindowMode
    {
        None,
        全屏模式,
        窗口模式,
        无边框窗口模式
    }

    // 成员名为 "W" + 分辨率字符串（UISetUp 解析）
    public enum EWindowSize
    {
        W1280x720 = 0,
        W1600x900 = 1
    }

    public enum ERunningMode
    {
        正常运行,
        测试演出
    }

    public enum ESaveDir
    {
        Develop,
        RunTime
    }

    // 类型文本 EUIText 369 + 值
    // ESaveType 是它的别名
    public enum ESavetype
    {
        手动存档 = 0,
        自动存档 = 1
    }

    public enum ECacheFolder
    {
        None,
        角色夹,
        攻击夹,
        受击夹,
        射击夹,
        物理夹,
        道具夹,
        娃娃夹,
        时灵夹,
        罗贝尔夹,
        血刻夹,
        Buff夹,
        环境夹,
        UI夹
    }

    // STMsg.id 的值
    // CamCtrlSystem.ProcessMessage 按 300/301 分派
    public enum EMsg
    {
        CAM_ROTATE = 300,
        CAM_ZOOM = 301
    }

    public enum CrashReportPlatform
    {
        Bugly
    }
}
