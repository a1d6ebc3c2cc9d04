/*
 * UI bar pair for HP and shield, each with an instant fill and a delayed fill that trails behind
 * it. Init sets the level label, fills both bars and draws divider marks. Each Update, Reduce and
 * Return method restarts the coroutine for its own image, so a new value cancels only that image's
 * previous animation. All animation goes through ChangeSlider, which can wait first, then lerps
 * fillAmount over a clip time and finally snaps to the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class HPShieldSlider : MonoBehaviour
    {
        public Image hp;
        public Image hpDelay;
        public Image shield;
        public Image shieldDelay;

        public GameObject dead;
        public GameObject splitPrefab;
        public Text lv;


        private Coroutine hpCoroutine;
        private Coroutine hpDelayCoroutine;
        private Coroutine shieldCoroutine;
        private Coroutine shieldDelayCoroutine;

        //初始化血条和护盾条
        public void Init(int hpMax, int shieldMax, int level)
        {
            lv.text = "Lv " + level.ToString();
            lv.font = Stars.SingletonMonoBehaviour<LocalizationService>.Instance.GetFont(EFontType.UI);
            UpdateHPValue(1f);
            UpdateShieldValue(1f);
            //划分分体血条和护盾条
            SetSplit(hpMax, 128, hp.transform);
            SetSplit(shieldMax, 128, shield.transform);
        }

        //划分分体血条和护盾条的专用函数
        private void SetSplit(int max, int spriteLen, Transform p)
        {
            int unit = EnemyService.hpKeSplitUnit;
            // One divider per unit boundary inside the bar. If the unit were 100 and max were 350,
            // ceil(3.5) - 1 gives 3 dividers. A max of 0 gives -1, so the loop is skipped.
            int count = Mathf.CeilToInt(max * 1f / unit) - 1;
            //生成分体血条和护盾条数量减一根
            for (int i = 0; i < count; i++)
            {
                GameObject prefab = Instantiate(splitPrefab);
                prefab.SetActive(true);
                prefab.transform.SetParent(p);
                prefab.transform.localScale = Vector3.one;
                //位置：从最左边(-0.5*长度)开始，挨个往右移动((i+1)*单位/最大值)
                float x = spriteLen * (-0.5f + (i + 1f) * unit / max);
                prefab.transform.localPosition = new Vector3(x, 0, 0);
            }
        }

        //血量改变时血条立刻更新
        public void UpdateHPValue(float rate)
        {
            // Coroutines cannot start on an inactive object, so updates are dropped while the bar
            // is hidden.
            if (!gameObject.activeInHierarchy) return;
            if (hpCoroutine != null) StopCoroutine(hpCoroutine);
            hpCoroutine = StartCoroutine(ChangeSlider(hp.fillAmount, rate, hp, 0.1f, 0));
            // The dead marker is shown on the first update that reaches zero. If time is stopped
            // at that moment, FTConfig.enemyDeadCountOneTimeStop is also incremented once.
            if (rate <= 0 && dead != null && !dead.activeSelf)
            {
                dead.SetActive(true);
                //统计时死亡数目
                if (FTConfig.stopTimeFlag) { FTConfig.enemyDeadCountOneTimeStop += 1; }
            }
        }

        //延迟0.5秒降低延迟血条时调用的函数
        public void ReduceHpDelay(float ratio)
        {
            if (!gameObject.activeInHierarchy) return;
            if (hpDelayCoroutine != null) StopCoroutine(hpDelayCoroutine);
            // Waits 0.5 s, then eases over 0.5 s, so the trailing bar lags behind the instant one.
            hpDelayCoroutine = StartCoroutine(ChangeSlider(hpDelay.fillAmount, ratio, hpDelay, 0.5f, 0.5f));
        }

        //护盾改变时护盾条立刻更新
        public void UpdateShieldValue(float rate)
        {
            if (!gameObject.activeInHierarchy) return;
            if (shieldCoroutine != null) StopCoroutine(shieldCoroutine);
            shieldCoroutine = StartCoroutine(ChangeSlider(shield.fillAmount, rate, shield, 0.1f, 0f));
        }

        public void ReduceShieldDelay(float rate)
        {
            if (!gameObject.activeInHierarchy) return;
            if (shieldDelayCoroutine != null) StopCoroutine(shieldDelayCoroutine);
            shieldDelayCoroutine = StartCoroutine(ChangeSlider(shieldDelay.fillAmount, rate, shieldDelay, 0.5f, 0.5f));
        }

        /// <summary>
        /// Moves the delayed shield bar quickly with no wait. It shares the coroutine slot with
        /// ReduceShieldDelay, so it cancels a pending delayed drop.
        /// </summary>
        public void ReturnShieldDelay(float rate)
        {
            if (!gameObject.activeInHierarchy) return;
            if (shieldDelayCoroutine != null) StopCoroutine(shieldDelayCoroutine);
            shieldDelayCoroutine = StartCoroutine(ChangeSlider(shieldDelay.fillAmount, rate, shieldDelay, 0.1f, 0f));
        }


        //以上各条的填充量渐变
        private IEnumerator ChangeSlider(float rateStart, float rateEnd, Image slider, float clipTime, float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            // Uses scaled Time.deltaTime, so the lerp follows the time scale. The last step may
            // stop short of the target, which is why rateEnd is assigned after the loop.
            for (float timeCount = 0; timeCount <= clipTime; timeCount += Time.deltaTime)
            {
                slider.fillAmount = Mathf.Lerp(rateStart, rateEnd, timeCount / clipTime);
                yield return null;
            }
            slider.fillAmount = rateEnd;
        }
    }
}
