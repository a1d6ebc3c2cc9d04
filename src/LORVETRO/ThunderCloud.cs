/*
 * Strikes a random player with lightning at intervals. Update checks every 3 seconds whether a
 * strike is allowed, and ReleaseThunder runs one strike as a coroutine. The coroutine shows a
 * cached indicator that follows the target, flashes it, spawns the cached thunder effect and then
 * damages characters in the area. Time stop pauses its waits and the flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 闪雷云
    /// </summary>
    public class ThunderCloud : MonoBehaviour
    {
        /// <summary>
        /// 攻击范围
        /// </summary>
        private float indicatorRadius = 0.4f;

        /// <summary>
        /// 当前攻击目标
        /// </summary>
        private Character ATKTarget;

        /// <summary>
        /// 多久攻击一次
        /// </summary>
        private float attackInterval = 0f;

        /// <summary>
        /// 攻击范围
        /// </summary>
        private float thunderRadius;

        /// <summary>
        /// 闪电伤害
        /// </summary>
        private int thunderHarm;

        /// <summary>
        /// With indicatorRadius 0.4, the hit radius comes to 0.4 × 1.5 / 0.65 ≈ 0.92, which is used
        /// for the oval hit test.
        /// </summary>
        private void Start()
        {
            //(3.75/2)/(0.65/2)等于3.75/0.65 //1.5*3.75/0.65  0.65是特效图 3.75是指示图
            thunderRadius = indicatorRadius * 1.5f / 0.65f;
            thunderHarm = SingletonMonoBehaviour<TableService>.Instance.GetThunderCloudHarm();
        }

        // Update is called once per frame
        void Update()
        {
            // attackInterval starts at 0, so the first check happens on the first frame. It is
            // reset to 3 before the guards, so a skipped strike still waits a full 3 seconds.
            attackInterval -= Time.deltaTime;
            if (attackInterval <= 0)
            {
                attackInterval = 3;
                if (!MapMgr.MapIsValid || !FTConfig.allowThunderCloud || FTConfig.stopTimeFlag || !FTConfig.IsPlayerControllable)
                    return;

                ATKTarget = SingletonMonoBehaviour<PlayerService>.Instance.GetRandomPlayer();
                StartCoroutine(ReleaseThunder());
            }
        }

        private IEnumerator ReleaseThunder()
        {
            GameObject indicatorGo = SingletonMonoBehaviour<GoCacheService>.Instance.ThunderIndicator;
            // The indicator sits on the target and follows it with a 0.1 downward offset for one
            // second, then stops and leaves a fixed spot.
            indicatorGo.transform.position = ATKTarget.transform.position;
            indicatorGo.transform.localScale = Vector3.one * indicatorRadius;
            indicatorGo.SetActive(true);
            FollowTarget followTarget = indicatorGo.transform.GetOrAddComponent<FollowTarget>();
            followTarget.enabled = true;
            followTarget.Init(ATKTarget.transform, new Vector3(0, -0.1f, 0));

            SpriteRenderer indicatorSprite = indicatorGo.FindChildNodeComponent<SpriteRenderer>("作用区域");
            indicatorSprite.color = Color.white;
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(1f);

            followTarget.enabled = false;

            indicatorSprite.color = new Color(0, 1, 1, 1f);
            var colorStart = indicatorSprite.color;
            float flashTime = 0.4f;
            float tmpTime = 0;
            // The flash lasts 0.4 s of unpaused time. t falls from 1 to 0, moving the colour from
            // cyan (0,1,1) toward (1,0.8,0), and frames during time stop do not advance it.
            while (tmpTime < flashTime)
            {
                float t = Mathf.Lerp(1f, 0f, tmpTime / flashTime);
                indicatorSprite.color = new Color(1f - t, (0.8f) + 0.2f * t, t, 1f);
                yield return null;
                if (!FTConfig.stopTimeFlag)
                    tmpTime += Time.deltaTime;
            }

            Vector3 effectPos = indicatorGo.transform.position;
            GameObject effectGo = SingletonMonoBehaviour<GoCacheService>.Instance.MapThunder1;
            effectGo.transform.position = effectPos;
            effectGo.SetActive(true);
            // The effect draws at the role base, mapSortOrder + roleSortOrderOffset.
            effectGo.transform.GetOrAddComponent<ParticleSortingOrder>().Set(FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset);
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);

            // Hits are collected 0.1 s after the effect appears, within thunderRadius of where the
            // indicator stopped. Character 3519 is cast to Stone and exploded; every other hit
            // takes thunderHarm.
            List<Character> areaChars = FTGraphic.GetCharactersInOval(effectPos, thunderRadius, "Player", "Stone");
            if (areaChars.Count > 0)
            {
                BeAttackParam param = new BeAttackParam();
                param.attackValue = thunderHarm;
                foreach (Character character in areaChars)
                {
                    if (character.CharacterId == 3519)
                    {
                        Stone stone = (Stone)character;
                        stone.Explode();
                    }
                    else
                    {
                        character.BeATK(param);
                    }
                }
            }

            indicatorGo.SetActive(false);
        }
    }
}
