/*
 * A resource point that pulses between full opacity and alphaMin and explodes when a Player or
 * Enemy enters its trigger. Update starts Show or Hide whenever the matching flag is set; each
 * coroutine clears its own flag at once and raises the other after fading and waiting, so the two
 * alternate with randomised stay and hide durations. On contact IEExplode places a cached effect,
 * plays a sound at most once per 0.1 seconds across all instances, waits out any time stop,
 * damages everything in the oval and then disables the owning character.
 */
using Stars;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class ChiWenResource : ResourcePoint
    {
        private int harm;//伤害值
        private float hitRadius = 0;//命中范围
        private float beAttackMove = 0.2f;//被攻击移动系数

        private GameObject explodeRange;//爆炸特效
        private SpriteRenderer mainSprite;//主图像
        private SpriteRenderer rangeSprite;//红圈图像

        /// <summary>
        /// Static, so the sound throttle is shared by every instance and blasts a few frames apart
        /// play one clip.
        /// </summary>
        private static float lastAudioTime;//避免重叠

        private float alphaMin = 0.2f;
        /// <summary>
        /// Defaults only; Init replaces both this and timeHideMax with random values so
        /// neighbouring points drift out of step.
        /// </summary>
        private float timeStayMax = 3;//显示持续时间
        private float timeHideMax = 1;//独立

        /// <summary>
        /// Starts true so the first Update begins a fade-in.
        /// </summary>
        private bool showFlag = true;
        private bool hideFlag;
        /// <summary>
        /// Set on the first qualifying contact so later contacts cannot start a second explosion.
        /// </summary>
        private bool exploding;
        /// <summary>
        /// Latch so stopWhenTimeStop is switched back only once inside the wait loop.
        /// </summary>
        private bool exolodeShowFlag;

        public override void Init(MapResourcePoint resourcePointData, ResourceCharacter resourceCharacter)
        {
            base.Init(resourcePointData, resourceCharacter);
            this.hitRadius = TableService.Instance.GetChiWenHiRange();
            this.harm = TableService.Instance.GetChiWenHarm();
            // E.g. a stay of 3.2 and a hide of 1.3 give a cycle of about 0.5 + 3.2 + 0.5 + 1.3 =
            // 5.5 seconds.
            this.timeStayMax = UnityEngine.Random.Range(3f, 3.5f);
            this.timeHideMax = UnityEngine.Random.Range(1.0f, 1.5f);
            explodeRange = FTHelper.FindChildNode(gameObject, "爆炸范围").gameObject;
            mainSprite = transform.GetComponent<SpriteRenderer>();
            rangeSprite = explodeRange.GetComponent<SpriteRenderer>();
            InitExplodeRange();
            // The range oval is shown only when the map data asks for it; Show and Hide tint its
            // renderer either way.
            if (resourcePointData.showRange) explodeRange.SetActive(true);
        }

        void Update()
        {
            // Each coroutine clears its flag in its first step, which runs inside StartCoroutine,
            // so one raised flag starts exactly one coroutine.
            if (hideFlag) StartCoroutine(Hide());
            if (showFlag) StartCoroutine(Show());
        }

        IEnumerator Show()
        {
            showFlag = false;
            var timeCount = 0f;
            var timeMax = 0.5f;
            while (timeCount <= timeMax)
            {
                yield return null;
                if (!FTConfig.stopTimeFlag)
                {
                    timeCount += Time.deltaTime;
                    // Fades from alphaMin up to 1 over 0.5 seconds of unpaused time.
                    var alpha = Mathf.Lerp(alphaMin, 1, timeCount / timeMax);
                    mainSprite.color = new Color(1, 1, 1, alpha);
                    rangeSprite.color = new Color(1, 1, 1, alpha);
                }
            }
            mainSprite.color = new Color(1, 1, 1, 1);
            rangeSprite.color = new Color(1, 1, 1, 1);

            yield return TimerService.Instance.WaitWithTimeStop(timeStayMax);
            hideFlag = true;
        }
        IEnumerator Hide()
        {
            hideFlag = false;
            var timeCount = 0f;
            var timeMax = 0.5f;
            while (timeCount <= timeMax)
            {
                yield return null;
                if (!FTConfig.stopTimeFlag)
                {
                    timeCount += Time.deltaTime;
                    var alpha = Mathf.Lerp(1, alphaMin, timeCount / timeMax);
                    mainSprite.color = new Color(1, 1, 1, alpha);
                    rangeSprite.color = new Color(1, 1, 1, alpha);
                }
            }
            // Pins the end value to alphaMin, since the loop can stop just short of it.
            mainSprite.color = new Color(1, 1, 1, alphaMin);
            rangeSprite.color = new Color(1, 1, 1, alphaMin);

            yield return TimerService.Instance.WaitWithTimeStop(timeHideMax);
            showFlag = true;
        }

        IEnumerator IEExplode(Character attacker)
        {
            Vector3 bombPos = transform.position;

            var explodeGo = GoCacheService.Instance.ExplodeChiWen;//爆炸效果
            explodeGo.SetActive(true);
            // Effect scale is half the radius, e.g. radius 2 gives 1.
            explodeGo.transform.localScale = Vector3.one * hitRadius * 0.5f;
            explodeGo.transform.position = bombPos;
            var explodeDeactive = explodeGo.GetComponent<ParticleDeactive>();
            // Lets the effect play during a time stop; the loop below sets stopWhenTimeStop back
            // after the first paused frame.
            explodeDeactive.stopWhenTimeStop = false;

            exolodeShowFlag = false;
            // Sound, shake and damage wait until time resumes; with no stop active the loop is
            // skipped.
            while (FTConfig.stopTimeFlag)
            {
                yield return null;
                if (!exolodeShowFlag)
                {
                    exolodeShowFlag = true;
                    explodeDeactive.stopWhenTimeStop = true;
                }
            }

            //音效
            var nowTime = Time.time;
            // Within 0.1 seconds of the last blast from any instance, the clip is skipped.
            if (nowTime - lastAudioTime > 0.1f)
            {
                lastAudioTime = nowTime;
                AudioSystem.Get().PlayClipByVolumePercent(212);
            }

            //销毁
            transform.localScale = Vector3.zero;

            if (attacker != null && FTHelper.IsHero(attacker.CharacterId))
            {
                var dirVec = (transform.position - attacker.transform.position).normalized;
                ((Hero)attacker).VibrateScreen(dirVec * 0.5f);
            }

            yield return TimerService.Instance.WaitWithTimeStop(0.1f);
            var characters = FTGraphic.GetCharactersInOval(bombPos, hitRadius, "Player", "Enemy", "ResourcePoint");//目标检测
            if (characters.Count > 0)
            {
                // Damage is credited to this point's resourceCharacter, not to the character that
                // set it off.
                var beAttackParam = new BeAttackParam(resourceCharacter, harm, beAttackMove);
                foreach (var character in characters)
                {
                    character.BeATK(beAttackParam);
                }
            }

            yield return TimerService.Instance.WaitWithTimeStop(0.5f);
            // Disables the owning character half a second after damage is applied.
            resourceCharacter.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化爆炸范围
        /// </summary>
        private void InitExplodeRange()
        {
            // No vertical offset is applied here, so the oval is centred on the pivot, matching
            // bombPos.
            float ratio = FTConfig.range2spiteRatio * hitRadius / resourceCharacter.transform.localScale.x;
            explodeRange.transform.localScale = new Vector3(1, 1 / FTConfig.ovalLWTextureRatio, 1) * ratio;
            explodeRange.transform.localEulerAngles = -this.transform.localEulerAngles;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (exploding) return;
            // Only Player or Enemy tags trigger; chara may be null when no RoleCharacter is found
            // in the parents, which IEExplode treats as no attacker for the screen shake.
            if (collision.CompareTag("Player") || collision.CompareTag("Enemy"))
            {
                var chara = collision.GetComponentInParent<RoleCharacter>();
                StartCoroutine(IEExplode(chara));
                // The coroutine runs to its first yield before this flag is set; it does not read
                // the flag, so the order is harmless.
                exploding = true;
            }
        }
    }
}
