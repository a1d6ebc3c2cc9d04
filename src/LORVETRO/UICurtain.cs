/*
 * Curtain overlay. Init places the top and bottom panels at y 490 and -490. Exit slides them 100
 * units outward over 0.5 s in two parallel coroutines and waits one second before the base exit,
 * so the slide finishes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 幕布界面
    /// </summary>
    public class UICurtain : UIBase
    {
        public Transform top;
        public Transform bottom;

        public override void Init(params object[] data)
        {
            CurMediator = new UICurtainMediator("UICurtainMediator", this);
            base.Init(data);
            top.transform.localPosition = new Vector3(0, 490, 0);
            bottom.transform.localPosition = new Vector3(0, -490, 0);
        }

        public override void Exit()
        {
            StartCoroutine(IEExit());
        }

        IEnumerator IEExit()
        {
            StartCoroutine(Move(top, 490, 590));
            StartCoroutine(Move(bottom, -490, -590));

            yield return new WaitForSeconds(1.0f);
            base.Exit();
        }

        /// <summary>
        /// Yields before each step, so the first move comes on the next frame. Mathf.Lerp clamps a
        /// ratio above 1 on the last frame, and the final line snaps exactly to endY.
        /// </summary>
        IEnumerator Move(Transform curtain, float startY, float endY)
        {
            float timeCount = 0.0f;
            float timeMax = 0.5f;
            while (timeCount < timeMax)
            {
                yield return null;
                timeCount += Time.deltaTime;
                float valueY = Mathf.Lerp(startY, endY, timeCount / timeMax);
                curtain.localPosition = new Vector3(0, valueY, 0);
            }
            curtain.localPosition = new Vector3(0, endY, 0);
        }

        public void PlayMotion(object[] obj)
        {

        }
    }
}
