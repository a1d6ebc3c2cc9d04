/*
 * Opens the resource-update screen on entry and sends a Check notification. Completion is reported
 * on the next update, and the state leaves for Init_Load on the update after that, closing the
 * screen on exit.
 */
using LORVETRO;
using Stars;

// 热更新检查（仅 openHotfix）：打开 UIUpdateResource，没有更新服务器，检查后直接完成，再进入 Init_Load
public class FTInit_UpdateResState : GameState
{
    private bool checkDone_;

    public override void start()
    {
        // Reset on each entry, so a repeated visit again reports Complete before it leaves.
        checkDone_ = false;
        SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIUpdateResource);
        Game.Get().SendNotification("UPDATE_STATE", EUpdateState.Check);
    }

    public override string update(float d)
    {
        // The first update only sends Complete and returns an empty name to stay, so the switch
        // happens on the following update.
        if (!checkDone_)
        {
            // 没有需要下载的资源
            checkDone_ = true;
            Game.Get().SendNotification("UPDATE_STATE", EUpdateState.Complete);
            return "";
        }
        return STDef.Init_Load;
    }

    public override void over()
    {
        SingletonMonoBehaviour<UIService>.Instance.CloseUI(UIName.UIUpdateResource);
    }

    public override string postEvent(FSMEvent_C evt)
    {
        return "";
    }
}
