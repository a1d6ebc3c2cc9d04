/*
 * Encyclopedia tab frame that pauses game time through TimerService on Init and resumes it after
 * closing. The title, icon and flags are set before base.Init; the opening sound and the
 * interactive-existence check are turned off.
 */
using System.Security.Policy;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using Stars;

namespace LORVETRO
{
    public class UIIllustration : UITabWithListChild
    {
        public override void Init(params object[] data)
        {
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);

            //设置界面图标和信息
            frameName = EUIText.图鉴;
            frameIcon = "标题图鉴";

            hasOpenSound = false;
            checkInteractiveExist = false;
            base.Init(data);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();

            // On Steam Deck, both left grids move left by the scaled offset of 400, and both
            // centre areas move right by the scaled offset of 500.
            if (FTConfig.isSteamDeck)
            {
                float left = FTConfig.GetScaleOffsetX(400f);
                float right = FTConfig.GetScaleOffsetX(500f);
                
                leftGridTransArr[0].localPosition += new Vector3(-left, 0, 0);
                leftGridTransArr[1].localPosition += new Vector3(-left, 0, 0);
                centerTransArr[0].localPosition += new Vector3(right, 0, 0);
                centerTransArr[1].localPosition += new Vector3(right, 0, 0);
            }
        }
        

        public override void Close(GameObject go = null)
        {
            // The base close runs first, and then game time resumes.
            base.Close(go);
            //恢复时停服务
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
        }
    }
}
