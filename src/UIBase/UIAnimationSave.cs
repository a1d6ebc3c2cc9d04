/*
 * Init runs base.Init and then a coroutine that waits showTime in real time before calling the
 * inherited Close.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 存档动画：存档成功后显示片刻，自行关闭
    /// </summary>
    public class UIAnimationSave : UIBase
    {
        //显示时长（秒，不受时停影响）
        private float showTime = 1.5f;

        public override void Init(params object[] data)
        {
            base.Init(data);
            StartCoroutine(IEClose());
        }

        private IEnumerator IEClose()
        {
            yield return new WaitForSecondsRealtime(showTime);
            Close();
        }
    }
}
