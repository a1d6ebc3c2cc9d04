/*
 * Full-screen fade built on TransitionBase. Awake finds or creates the mask object, makes sure it
 * has a UITexture, and hides it. InitTransitionOut or InitTransitionIn picks OutConfig or
 * InConfig, shows the mask and redraws at the current progress. SetProgress applies that config's
 * texture and scales its colour's alpha by progress. OnTransitionInEnd hides the mask once the
 * screen is fully revealed.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 全屏淡入淡出：遮罩物体 _customTransitionGameObject 在遮住期间激活，
    /// 它的 UITexture 显示 OutConfig / InConfig 的颜色或图片，透明度即遮住程度
    /// </summary>
    public class FadeScreen : TransitionBase
    {
        /// <summary>
        /// 淡入淡出的颜色/图片
        /// </summary>
        public class FadeConfig
        {
            public Color Color = Color.black;
            public Texture Texture;
        }

        public FadeConfig InConfig = new FadeConfig();
        public FadeConfig OutConfig = new FadeConfig();

        //遮罩物体（转场进度条等也挂在它下面）
        public GameObject _customTransitionGameObject;

        private UITexture fadeTexture;
        private FadeConfig current;

        private void Awake()
        {
            if (_customTransitionGameObject == null)
            {
                _customTransitionGameObject = new GameObject("FadeScreen");
                _customTransitionGameObject.transform.SetParent(transform, false);
            }
            fadeTexture = _customTransitionGameObject.GetComponent<UITexture>();
            if (fadeTexture == null)
            {
                fadeTexture = _customTransitionGameObject.AddComponent<UITexture>();
            }
            current = OutConfig;
            _customTransitionGameObject.SetActive(false);
        }

        public override void InitTransitionOut()
        {
            current = OutConfig;
            _customTransitionGameObject.SetActive(true);
            // Redrawing at once applies the new config before the first frame is drawn with the
            // mask shown.
            SetProgress(progress);
        }

        public override void InitTransitionIn()
        {
            current = InConfig;
            _customTransitionGameObject.SetActive(true);
            SetProgress(progress);
        }

        protected override void SetProgress(float value)
        {
            progress = value;
            fadeTexture.mainTexture = current.Texture;
            Color color = current.Color;
            // Example: black at progress 0.5 gives half-transparent black; a config colour with
            // alpha 0.6 caps the cover at 0.6.
            color.a *= value;
            fadeTexture.color = color;
        }

        protected override void OnTransitionInEnd()
        {
            _customTransitionGameObject.SetActive(false);
        }
    }
}
