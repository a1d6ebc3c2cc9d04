/*
 * Opens UIMain with a new MainScene on entry, then stays in this state.
 */
using LORVETRO;
using Stars;

// 开始：打开标题界面并进入主场景
public class FTStartState : GameState
{
    public override void start()
    {
        SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMain, new MainScene());
    }
}
