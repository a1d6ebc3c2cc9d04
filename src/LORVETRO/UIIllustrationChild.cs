/*
 * Base for encyclopedia tabs. Subclasses must create uiDescribe before calling Init, because Init
 * refits it to the picture's parent. It sets item widths before base setup, and on non-mobile
 * input it adds right-stick scrolling of the description.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using Stars;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class UIIllustrationChild : UITabListChild
    {
        public UITexture illustrationTexture;

        protected UIDescribe uiDescribe;

        public override void Init(params object[] data)
        {
            base.Init(data);

            uiDescribe.RefitGo(illustrationTexture.transform.parent);   
        }

        protected override void InitHandheld()
        {
            // Handheld entries are 300 wide; desktop uses the same width only on Steam Deck.
            handheldItemWidth = 300;
            
            base.InitHandheld();
        }

        protected override void InitDesktop()
        {
            if (FTConfig.isSteamDeck)
            {
                pcItemWidth = 300;
            }
            
            base.InitDesktop();
        }

        protected override void Update()
        {
            if (FTConfig.MobileMode) return;

            base.Update();

            // A stick value of 0 skips scrolling; otherwise the scroll amount is the value times
            // FTConfig.RightStickScroll.
            float RightStickV = HandleInput.GetRightStickV();
            if (RightStickV != 0)
            {
                uiDescribe.Scroll(FTConfig.RightStickScroll * RightStickV);
            }
        }
    }
}
