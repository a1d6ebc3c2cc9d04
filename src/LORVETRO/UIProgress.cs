/*
 * Shows a progress bar with a runner figure that slides across the screen in step with the slider.
 * InitProgress resets the bar to 0 and shows one runner; StartProgress starts a coroutine that
 * fills the bar over timeNeed seconds; FinishProgress stops it and snaps the bar to full. All
 * three share progressCoroutine, so a new init or finish stops a fill that is still running.
 */
using Stars;
using System;
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class UIProgress : MonoBehaviour
    {
        public Transform toriTrans;

        public UISlider slider;

        public UITexture scrollTexture;

        /// <summary>
        /// Seconds for a full fill; Awake raises it to 2 in mobile mode.
        /// </summary>
        private float timeNeed = 1f;

        /// <summary>
        /// Nothing here changes this, so the layout is refreshed on each InitProgress rather than
        /// once in Awake.
        /// </summary>
        private bool dynamicScreenFit = true;

        private Coroutine progressCoroutine;

        private void Awake()
        {
            if (FTConfig.MobileMode)
            {
                timeNeed = 2f;
            }
            if (!dynamicScreenFit)
            {
                RefreshPosition();
            }
        }

        /// <summary>
        /// Scales the layout by the ratio of the screen size to the full design size; for example,
        /// a screen half the design width gives the runner a scale of 0.6 × 0.5 = 0.3.
        /// </summary>
        private void RefreshPosition()
        {
            Vector2 screenSize = FTHelper.GetScreenSize();
            float scaleX = screenSize.x / FTConfig.screenFullW;
            float scaleY = screenSize.y / FTConfig.screenFullH;
            toriTrans.localScale = Vector3.one * 0.6f * scaleX;
            toriTrans.localPosition = new Vector3(0f, 85f, 0f) * scaleY;
            scrollTexture.width = Mathf.RoundToInt(screenSize.x);
            scrollTexture.height = Mathf.RoundToInt(10f * scaleY);
        }

        public void InitProgress(bool hasProgress)
        {
            if (progressCoroutine != null)
            {
                StopCoroutine(progressCoroutine);
                progressCoroutine = null;
            }
            base.gameObject.SetActive(hasProgress);
            if (hasProgress)
            {
                if (dynamicScreenFit)
                {
                    RefreshPosition();
                }
                UpdateProgress(0f);
                // Both runners are hidden first so that exactly one is shown below: fuYeRunner
                // only when save data exists and currentShiLingId is EPlayerId.浮叶, otherwise
                // hongLianRunner.
                GameObject hongLianRunner = FTHelper.FindChildNode(toriTrans.gameObject, "红莲左右奔跑").gameObject;
                GameObject fuYeRunner = FTHelper.FindChildNode(toriTrans.gameObject, "浮叶左右奔跑").gameObject;
                hongLianRunner.SetActive(false);
                fuYeRunner.SetActive(false);
                SceneProxy sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                if (sceneProxy.saveData != null && sceneProxy.saveData.currentShiLingId == EPlayerId.浮叶)
                {
                    fuYeRunner.SetActive(true);
                }
                else
                {
                    hongLianRunner.SetActive(true);
                }
            }
        }

        public void StartProgress()
        {
            progressCoroutine = StartCoroutine(ChangeProgress());
        }

        public void UpdateProgress(float rate)
        {
            Vector3 localPosition = toriTrans.localPosition;
            // Maps rate 0..1 across the screen width centred on 0; for example, width 1920 and
            // rate 0.25 give x = 1920 × -0.25 = -480.
            localPosition.x = FTHelper.GetScreenSize().x * (rate - 0.5f);
            toriTrans.localPosition = localPosition;
            slider.value = rate;
        }

        public void FinishProgress()
        {
            // The handle stays set after the coroutine ends by itself, so calling this after a
            // natural end still snaps the bar to 1.
            if (progressCoroutine != null)
            {
                StopCoroutine(progressCoroutine);
                UpdateProgress(1f);
                progressCoroutine = null;
            }
        }

        private IEnumerator ChangeProgress()
        {
            // Elapsed time is wall-clock time from DateTime.Now, so the fill ignores
            // Time.timeScale. The loop exits before drawing rate 1; FinishProgress supplies that
            // final value.
            DateTime timeStart = DateTime.Now;
            float timeElapsed = 0f;
            while (timeElapsed < timeNeed)
            {
                float rate = Mathf.Lerp(0f, 1f, timeElapsed / timeNeed);
                UpdateProgress(rate);
                yield return new WaitForEndOfFrame();
                timeElapsed = (float)(DateTime.Now - timeStart).TotalSeconds;
            }
        }
    }
}
