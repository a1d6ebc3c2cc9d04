/*
 * Shows one configured image as a UI panel that can be faded in, moved, closed or auto-closed.
 * UICustom.Init takes a UIOperation as data[0], registers its own UICustomMediator, picks the show
 * effect and loads the texture. Show then sets the panel depth from the cover type. The mediator
 * forwards UI_CUSTOM_CLOSE and UI_CUSTOM_MOVE bodies to PicClose or PicMove, which act only when
 * the image name matches. In full-screen mode every position goes through LimitPos, using bounds
 * that SetSprite computes.
 */
using UnityEngine;
using PureMVC.Patterns.Mediator;
using PureMVC.Interfaces;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    public class UICustom : UIBase
    {
        /// <summary>
        /// Public flag, cleared in Init when the image name contains 黑屏.
        /// </summary>
        public bool mapAutoClosable=true;

        private UITexture imageSprite;
        private UIOperation uiOperation;
        /// <summary>
        /// Seconds accumulated in every Update call, compared against uiOperation.RunTime for
        /// auto-close.
        /// </summary>
        private float closeTime;
        /// <summary>
        /// Latches so auto-close fires once, even though Update keeps running while a fade-out
        /// coroutine plays.
        /// </summary>
        private bool isAutoClosing;

        #region  设定边界
        /// <summary>
        /// Clamp bounds for the image's local position, set only in full-screen mode; each pair is
        /// symmetric, with min equal to -max.
        /// </summary>
        private float maxX;
        private float minX;
        private float maxY;
        private float minY;
        #endregion

        public override void Init(params object[] data)
        {
            // data[0] must be a UIOperation, and every later step reads it, so it is stored first.
            uiOperation = (UIOperation)data[0];
            // The current file time is appended to the mediator name, so several UICustom panels
            // can be registered side by side with different names.
            CurMediator = new UICustomMediator($"UICustomMediator_{System.DateTime.Now.ToFileTime()}", this);
            base.Init(data);

            // Fade-in uses the base class alpha animation, lasting picShowTime; any other show
            // type appears at once.
            if (uiOperation.picShowType == EPicShowType.淡入)
            {
                useAlpha = true;
                alphaTime = uiOperation.picShowTime;
            }
            else
            {
                useAlpha = false;
            }

            // Images whose name contains 黑屏 also restore MapMgr.MapIsValid when closed (see
            // SetMapValid).
            if(uiOperation.ImageName.Contains("黑屏"))
            {
                mapAutoClosable = false;
            }
            
            SetSprite();
        }
        
        private void Update()
        {
            if(uiOperation!=null&&uiOperation.AutoClose)
            {
                // Example: with RunTime 3, the first frame where closeTime exceeds 3 calls
                // CheckClose once.
                if ( !isAutoClosing && closeTime>uiOperation.RunTime )
                {
                    isAutoClosing = true;
                    CheckClose(uiOperation);
                }
            }
            // The increment comes after the check, so the comparison uses the time up to the
            // previous frame.
            closeTime += Time.deltaTime;
        }
        
        
        protected override void Show()
        {
            base.Show();
            // Base depth is 1011. 遮住立绘 raises it to 1013 and 遮住对话 to 1017; any other cover type
            // keeps 1011.
            basePanel.depth = 1011;

            switch (uiOperation.coverType)
            {
                case ECoverType.遮住立绘:
                    basePanel.depth += 2;
                    break;
                case ECoverType.遮住对话:
                    basePanel.depth += 6;
                    break;
            }

            SetPanel();

            //修改遮罩
            if (hasMask && mask != null)
            {
                // The mask panel gets the same depth as the image panel, so it follows the
                // cover-type adjustment.
                UIPanel mP = mask.GetComponent<UIPanel>();
                mP.depth = basePanel.depth;
            }
        }
        
        public override void Close(GameObject go = null)
        {
            base.Close(go);
            // Clearing uiOperation stops Update's auto-close check.
            uiOperation = null;
        }

        public void CheckClose(UIOperation nowOperation)
        {
            // SetMapValid runs before any fade starts, while uiOperation is still set, because
            // Close clears it.
            SetMapValid();
            if (nowOperation.picCloseType == EPicCloseType.淡出)
            {
                // The fade length comes from the closing request's picCloseTime, not from the
                // operation the panel was opened with.
                StartCoroutine(AlphaUI(1f, 0f, nowOperation.picCloseTime, () => { Close(); }));
            }
            else
            {
                Close();
            }
        }

        private void SetMapValid()
        {
            // MapIsValid is set back to true only for 黑屏 images, and only if it is currently
            // false.
            if ( !MapMgr.MapIsValid && uiOperation.ImageName.Contains("黑屏"))
            {
                MapMgr.MapIsValid = true;
            }
        }

        public void PicClose(UIOperation nowOperation)
        {
            // Every open panel receives the notification, so matching on ImageName keeps other
            // images from reacting.
            if (uiOperation.ImageName == nowOperation.ImageName)
            {
                CheckClose(nowOperation);
            }
        }


        //移动
        public void PicMove(UIOperation nowOperation)
        {
            if (uiOperation.ImageName == nowOperation.ImageName)
            {
                // moveTarget.V2 is two-dimensional, so the cast gives z = 0.
                StartCoroutine(IEPicMove((Vector3)nowOperation.moveTarget.V2, nowOperation.moveTime));
            }
        }

        /// <summary>
        /// 图片移动协程
        /// </summary>
        /// <param name="target">最终位置</param>
        /// <param name="timeMax">移动时间</param>
        private System.Collections.IEnumerator IEPicMove(Vector3 target, float timeMax)
        {
            // Example: with timeMax 2, after 0.5 s the image is a quarter of the way from startPos
            // to target.
            float timeCount = 0;
            Vector3 startPos = imageSprite.transform.localPosition;
            while (timeCount <= timeMax)
            {

                // The coroutine yields first, so the first step appears on the next frame.
                yield return null;
                timeCount += Time.deltaTime;
                //位置限定
                imageSprite.transform.localPosition = LimitPos(Vector3.Lerp(startPos, target, timeCount / timeMax));
            }
            //位置限定
            imageSprite.transform.localPosition = LimitPos(target);
        }

        /// <summary>
        /// 设置贴图和偏移缩放
        /// </summary>
        private void SetSprite()
        {
            //读取UI贴图
            string SpritePath = $"Texture\\UICustom\\{uiOperation.ImageName}";
            // Only 地图.png gets the NightIsland material. Instantiate gives this panel its own
            // copy, so changes do not touch the loaded asset.
            Material mat = null;

            if (uiOperation.ImageName == "地图.png")
            {
                var genMat = ResourceMgr.LoadSync("Shader\\Light\\NightIsland.mat").mainObject;
                mat = Instantiate(genMat) as Material;
            }
            Texture newSprite = Singleton<TextureService>.Instance.LoadTextureAbsolute(SpritePath);

            // Expects a child node named sprite that carries a UITexture.
            imageSprite = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "sprite");
            //归位并调整image大小
            imageSprite.mainTexture = newSprite;
            // The widget takes the texture's pixel size before any scaling is applied.
            imageSprite.width = newSprite.width;
            imageSprite.height = newSprite.height;

            if (mat != null)
            {
                imageSprite.material = mat;
            }

            //如果填充屏幕
            if (uiOperation.fullScreen)
            {

                // In full-screen mode localScale is not set here; Scale only feeds the bound
                // calculation below.
                imageSprite.transform.GetOrAddComponent<AdapterUITextureCustom>();

                Vector2 screenSize = FTHelper.GetScreenSize();
                //屏幕和图片的水平比例图,将图片设设限，拉成屏幕比例
                float maxSizeX = newSprite.width * uiOperation.Scale - screenSize.x * FTConfig.screenFullH / screenSize.y;
                // Each size is the amount the scaled image exceeds the screen, in units where
                // screen height equals screenFullH. Example: screenFullH 1080, a 1920x1080 screen
                // and a 2400x1200 image at Scale 1 give 480 and 120, so x is clamped to ±240 and y
                // to ±60.
                float maxSizeY = newSprite.height * uiOperation.Scale - FTConfig.screenFullH;
                maxX = maxSizeX * 0.5f;
                // If the image is no larger than the screen on an axis, the bound is 0, which pins
                // the image to the centre on that axis.
                if (maxX < 0)
                {
                    maxX = 0;
                }

                minX = -maxX;

                maxY = maxSizeY * 0.5f;
                if (maxY < 0)
                {
                    maxY = 0;
                }

                minY = -maxY;
            }
            else
            {
                imageSprite.transform.localScale = Vector3.one * uiOperation.Scale;
            }
            // The initial offset also passes through LimitPos, so an out-of-range OffsetX or
            // OffsetY is clamped in full-screen mode.
            imageSprite.transform.localPosition = LimitPos(new Vector3(uiOperation.OffsetX, uiOperation.OffsetY, 0));
        }

        //不全屏的话就不用这个函数
        private Vector3 LimitPos(Vector3 pos)
        {
            if (!uiOperation.fullScreen)
            {
                return pos;
            }
            // Each axis is clamped on its own. With maxX 240, x = 300 becomes 240 and x = -300
            // becomes -240.
            if (pos.x < minX)
            {
                pos.x = minX;
            }
            else if (pos.x > maxX)
            {
                pos.x = maxX;
            }
            if (pos.y < minY)
            {
                pos.y = minY;
            }
            else if (pos.y > maxY)
            {
                pos.y = maxY;
            }
            return pos;
        }
    }
}

//==========M层==========

namespace LORVETRO
{
    public class UICustomMediator : Mediator
    {
        /// <summary>
        /// UICustom.Init does not use this constant; it passes a timestamped name instead.
        /// </summary>
        public const string NAME = "UICustomMediator";

        public UICustom _UiCustom
        {
            get
            {
                // The cast gives back the UICustom that created this mediator and passed itself as
                // the view component.
                return (UICustom)ViewComponent;
            }
        }

        public UICustomMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {

        }

        /// <summary>
        /// The body of both notifications is expected to be a UIOperation.
        /// </summary>
        public override string[] ListNotificationInterests()
        {
            List<string> interests = new List<string>();
            interests.Add("UI_CUSTOM_CLOSE");
            interests.Add("UI_CUSTOM_MOVE");
            return interests.ToArray();
        }

        public override void HandleNotification(INotification notification)
        {

            switch (notification.Name)
            {

                case "UI_CUSTOM_CLOSE":
                    // Every registered UICustom gets this; PicClose ignores requests for other
                    // image names.
                    _UiCustom.PicClose((UIOperation)notification.Body);
                    break;

                case "UI_CUSTOM_MOVE":
                    _UiCustom.PicMove((UIOperation)notification.Body);
                    break;


            }
        }
    }
}
