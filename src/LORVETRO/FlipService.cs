/*
 * Runs full-screen fades through a FadeScreen component that Awake attaches to this object, and
 * creates a UIProgress under that screen's custom transition object. Each public method writes
 * color, texture, duration and the completion callback into the FadeScreen's configs, then starts
 * the out transition, the in transition, or both with a coroutine delay between them. All calls
 * share that one FadeScreen, so a new call overwrites the settings and callback of one still
 * running. Awake must run first, because fadeScreen and uiProgress are unset until then.
 */
using UnityEngine;
using Stars;
using System.Collections;

namespace LORVETRO
{
    /// <summary>
    /// 转场服务
    /// </summary>
    public class FlipService : SingletonMonoBehaviour<FlipService>
    {
        private FadeScreen fadeScreen;
        public UIProgress uiProgress;
        /// <summary>
        /// Default dark fade color, used by the progress overloads and for fading back once the
        /// game has started.
        /// </summary>
        private Color fadeColor = new Color(0.114f, 0.114f, 0.122f, 1f);

        private void PartialAwake()
        {
            // Needs fadeScreen, so it only works after GetOrAddComponent in Awake;
            // FadeScreenColorOut(bool) checks the activeSelf of this same parent object.
            var go = ResourceMgr.GetGameObject("Prefabs\\UI\\UIProgress.prefab", fadeScreen._customTransitionGameObject.transform, null, true);
            uiProgress = go.GetComponent<UIProgress>();
        }

        /// <summary>
        /// 开场动画
        /// </summary>
        private void PartialLogoInStart()
        {
            uiProgress.InitProgress(false);
        }

        protected override void Awake( )
        {
            base.Awake( );

            fadeScreen = this.transform.GetOrAddComponent<FadeScreen>( );

            // Must follow the fadeScreen assignment, since PartialAwake dereferences it.
            PartialAwake( );
        }

        public void FadeLogoIn( Callback outComplete, Color color )
        {
            PartialLogoInStart( );

            FadeScreenColorIn( outComplete, color, 0.15f );
        }

        /// <summary>
        /// 颜色转场 淡入
        /// </summary>
        /// <param name="color"></param>
        /// <param name="duration"></param>
        public void FadeScreenColorIn( Callback outComplete, Color color, float duration = 0.15f )
        {
            fadeScreen.OutConfig.Color = color;
            fadeScreen.OutConfig.Texture = null;
            fadeScreen.outComplete = outComplete;
            // Replaces any callback stored by an earlier call, even if that transition has not
            // finished.
            fadeScreen.TransitionOutConfig.Duration = duration;

            // Only the out side is configured and started; InConfig keeps whatever an earlier call
            // left in it.
            fadeScreen.InitTransitionOut( );
            fadeScreen.TransitionOut( );
        }

        public void FadeScreenColorOut( Color color, float duration = 0.5f )
        {
            // outComplete is not touched here, so the callback stored by the last out transition
            // stays on fadeScreen.
            fadeScreen.InConfig.Color = color;
            fadeScreen.InConfig.Texture = null;
            fadeScreen.TransitionInConfig.Duration = duration;

            fadeScreen.InitTransitionIn( );
            fadeScreen.TransitionIn( );
        }

        /// <summary>
        /// 颜色转场
        /// </summary>
        /// <param name="color"></param>
        /// <param name="durationIn"></param>
        /// <param name="durationOut"></param>
        public void FadeScreenColor( Callback outComplete, Color color, float durationIn = 0.5f, float durationOut = 0.5f, float timeDelay = 0.7f )
        {
            fadeScreen.InConfig.Color = color;
            fadeScreen.OutConfig.Color = color;
            fadeScreen.InConfig.Texture = null;
            fadeScreen.OutConfig.Texture = null;
            fadeScreen.outComplete = outComplete;
            fadeScreen.TransitionInConfig.Duration = durationIn;
            fadeScreen.TransitionOutConfig.Duration = durationOut;

            // Both configs are filled above, so each half of HandleFlip uses its own duration.
            StartCoroutine( HandleFlip( fadeScreen, timeDelay ) );
        }

        /// <summary>
        /// 图片转场
        /// </summary>
        public void FadeScreenTexture( Callback outComplete, Texture2D texture, Color color, float durationIn = 0.5f, float durationOut = 0.5f, float timeDelay = 0.7f )
        {
            fadeScreen.InConfig.Color = color;
            fadeScreen.OutConfig.Color = color;
            fadeScreen.InConfig.Texture = texture;
            fadeScreen.OutConfig.Texture = texture;
            fadeScreen.outComplete = outComplete;
            fadeScreen.TransitionInConfig.Duration = durationIn;
            fadeScreen.TransitionOutConfig.Duration = durationOut;

            StartCoroutine( HandleFlip( fadeScreen, timeDelay ) );
        }

        /// <summary>
        /// 执行转场动画
        /// </summary>
        IEnumerator HandleFlip( TransitionBase transitionBase, float timeDelay )
        {
            transitionBase.InitTransitionOut( );
            transitionBase.TransitionOut( );

            // A negative timeDelay starts only the out transition and leaves the screen there
            // until FadeScreenColorOut is called. With the default 0.7, TransitionIn is called 0.7
            // s after TransitionOut was called.
            if( timeDelay >= 0 ) {
                yield return new WaitForSeconds( timeDelay );
                transitionBase.TransitionIn( );
            }
        }

        public void FadeScreenColorIn( Callback outComplete, bool hasProgress = true )
        {
            uiProgress.InitProgress( hasProgress );
            if ( hasProgress ) {
                // Delegate combination appends StartProgress after the caller's callback; if
                // outComplete is null, the result is just this delegate.
                outComplete += delegate {
                    uiProgress.StartProgress( );
                };
            }
            FadeScreenColorIn( outComplete, fadeColor, 0.15f );
        }

        public void FadeScreenColorOut( bool hasProgress = true )
        {
            // Does nothing unless the custom transition object is active, so calling it without an
            // earlier fade has no effect.
            if ( fadeScreen._customTransitionGameObject.activeSelf ) {
                if ( hasProgress ) {
                    uiProgress.FinishProgress( );
                }
                // Before the game starts the screen fades back through white, using the 0.5 s
                // default duration.
                var color = FTConfig.gameStarted ? fadeColor : Color.white;
                FadeScreenColorOut( color ); 
            }
        }
    }
}
