/*
 * Game subclass that registers the runtime systems and reports itself ready only after the
 * callback registered on AssetBundleSystem has run. addObjects adds LuaSystem only when hotfix is
 * on. The callback, GameInitComplete, starts Lua under the same flag, creates the singleton
 * services and sets _isReady. isReady returns _isReady, which FTInitState polls.
 */
using Stars;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using LORVETRO;
using UnityEngine;

public class FTGame : Game
{
    protected bool _isReady = false; 
    void PartialInit()
    {
        RegisterProxy(new SceneProxy());
        RegisterCommand("LANGUAGE_SET", () =>
        {
            return new LocalizationServiceCommand();
        });
    }

    protected override void addObjects()
    {
        addObject<GameStateSystem>(new GameStateSystem(), true);
        addObject(new TaskSystem(), false);
        if (FTConfig.setupConfig.openHotfix)
        {
            addObject(new LuaSystem(), true);
        } 
        addObject<AssetBundleSystem>(new AssetBundleSystem(), true).setInitCallback(GameInitComplete);
        addObject(new NetSystem(), true);
        addObject<SceneLoader>(new SceneLoader(), true);
        addObject(new AudioSystem(), true);
        addObject(new ResourcePoolSystem(), true);
        addObject(new UpdateSystem(), true);
    }

    public override void awake()
    {
        base.awake();
        Application.targetFrameRate = 60;

        // FTConfig.Init must run before the next lines read FTConfig.EnableTest. The log call
        // fires before the enable flag is applied.
        FTConfig.Init();
        STLogger.Log("Logger Init");
        STLogger.Enable = FTConfig.EnableTest;
        Screen.sleepTimeout = 0;
    }

    public override void init()
    {
        base.init();
        this.setScreen();

        // Runs after base.init and setScreen. It registers SceneProxy and maps LANGUAGE_SET to a
        // factory that builds a new LocalizationServiceCommand for each notification.
        this.PartialInit();
    }

    void GameInitComplete()
    {
        // Uses the same flag that decided whether LuaSystem was added in addObjects.
        if (FTConfig.setupConfig.openHotfix)
            SingletonNewFirst<LuaSystem>.Get().loadMain();

        if (FTConfig.MobileMode)
        {
            InitCrashReport();
        }
        SingletonMonoBehaviour<LogOutService>.CreateInstance();
        SingletonMonoBehaviour<SaveService>.CreateInstance();
        SingletonMonoBehaviour<LocalizationService>.CreateInstance();
        SingletonMonoBehaviour<UIService>.CreateInstance();
        SingletonMonoBehaviour<FlipService>.CreateInstance();
        // Set last, so isReady reports true only after every service above has been created.
        _isReady = true;
    }

    void InitCrashReport()
    {
        FTCrashReport.initBugly(new CrashInitInfo()
        {
            _crashReportPlatform = CrashReportPlatform.Bugly,
            _debug = false,
            _ver = FTConfig.setupConfig.versionId,
            _appId_Android = "YOUR_BUGLY_ANDROID_APP_ID",
            _appId_IOS = "YOUR_BUGLY_IOS_APP_ID"
        });
    }

    void setScreen()
    {
    }

    public override bool isReady()
    {
        return _isReady;
    }
}
