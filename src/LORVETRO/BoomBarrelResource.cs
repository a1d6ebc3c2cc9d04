/*
 * A barrel resource point that, when Explode is called, shows its blast oval, fades in a highlight
 * over about 1.3 seconds, then plays a cached explosion effect, hides itself and damages every
 * Player, Enemy or ResourcePoint inside the oval. Init must run first: it reads damage and radius
 * from the table service, enlarges the radius for the 多个 type, and finds the child renderers that
 * the coroutine later animates. Pauses are honoured throughout, because the fade only advances
 * while FTConfig.stopTimeFlag is clear and every later wait goes through WaitWithTimeStop.
 */
using Stars;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
   public class BoomBarrelResource : ResourcePoint
    {
        private int harm;//伤害值
        private float hitRadius = 0;//命中范围
        /// <summary>
        /// Fixed knockback factor passed into each BeAttackParam this barrel builds.
        /// </summary>
        private float beAttackMove = 0.2f;//被攻击移动系数

        private GameObject explodeRange;//爆炸特效
        private SpriteRenderer mainSprite;//主图像
        private SpriteRenderer hightLightSprite;//高亮图像

        public override void Init(MapResourcePoint resourcePointData, ResourceCharacter resourceCharacter)
        {
            base.Init(resourcePointData, resourceCharacter);
            this.hitRadius = TableService.Instance.GetBombBarrelHiRange();
            this.harm = TableService.Instance.GetBombBarrelHarm();
            if (this.resourcePointData.bombBarrelType == EBombBarrelType.多个)
            {
                // The 多个 variant covers a 1.5 times wider oval; e.g. a table radius of 2 becomes
                // 3, which then also scales the range sprite and the effect size.
                hitRadius *= 1.5f;
            }

            mainSprite = transform.GetComponent<SpriteRenderer>();
            hightLightSprite = FTHelper.FindChildNodeComponent<SpriteRenderer>(gameObject, "高亮");
            explodeRange = FTHelper.FindChildNode(gameObject, "爆炸范围").gameObject;
            explodeRange.SetActive(false);
        }

        public void Explode(Character attacker)
        {
            // Runs on this MonoBehaviour, so the sequence stops if this object is disabled before
            // it finishes.
            StartCoroutine(IEExplode(attacker));
        }

        IEnumerator IEExplode(Character attacker)
        {
            InitExplodeRange();
            explodeRange.SetActive(true);//范围显示
            // Blast centre sits 0.5 below the pivot, matching the local offset InitExplodeRange
            // gives the range sprite.
            Vector3 bombPos = transform.position + new Vector3(0, -0.5f, 0);

            var timeCount = 0f;
            var timeMax = 1.3f;

            while (timeCount <= timeMax)
            {
                yield return null;
                // While time is stopped the frame passes without advancing timeCount, so the fade
                // resumes where it paused.
                if (!FTConfig.stopTimeFlag)
                {
                    timeCount += Time.deltaTime;
                    var alpha = Mathf.Lerp(0, 1, timeCount / timeMax);
                    hightLightSprite.color = new Color(1, 1, 1, alpha);
                }
            }
            // Forces full opacity, since the last Lerp step can stop just short of 1.
            hightLightSprite.color = new Color(1, 1, 1, 1);

            yield return TimerService.Instance.WaitWithTimeStop(0.2f);
            GameObject explodeGo = null;
            if (resourcePointData.bombBarrelType == EBombBarrelType.多个)
            {
                explodeGo = GoCacheService.Instance.ExplodeMultiBomb;
                // The two cached effects use different scale factors: with radius 2 the multi
                // effect scales to 4.4 and the single one to 0.5, and the single one is also
                // raised 0.5 back to pivot height.
                explodeGo.transform.localScale = Vector3.one * hitRadius * 2.2f;
                explodeGo.transform.position = new Vector3(bombPos.x, bombPos.y, bombPos.z);
            }
            else
            {
                explodeGo = GoCacheService.Instance.ExplodeBomb;//爆炸效果
                explodeGo.transform.localScale = Vector3.one * hitRadius * 0.25f;
                explodeGo.transform.position = new Vector3(bombPos.x, bombPos.y + 0.5f, bombPos.z);
            }
            explodeGo.SetActive(true);
            AudioSystem.Get().PlayClipByVolumePercent(296);
            // Scaling to zero hides the barrel while the coroutine keeps running.
            transform.localScale = Vector3.zero;

            // Screen shake only for a hero attacker; the direction points from the attacker
            // towards the barrel, at half length.
            if (attacker != null && FTHelper.IsHero(attacker.CharacterId))
            {
                var dirVec = (transform.position - attacker.transform.position).normalized;
                ((Hero)attacker).VibrateScreen(dirVec * 0.5f);
            }

            yield return TimerService.Instance.WaitWithTimeStop(0.2f);
            // Damage lands 0.2 seconds after the effect appears; because ResourcePoint is in the
            // tag list, other resource points in the oval are struck too.
            var characters = FTGraphic.GetCharactersInOval(bombPos, hitRadius, "Player", "Enemy", "ResourcePoint"); //目标检测
            if (characters.Count > 0)
            {
                var beAttackParam = new BeAttackParam((Character)resourceCharacter, harm, beAttackMove);
                foreach (var character in characters)
                {
                    character.BeATK(beAttackParam);
                }
            }
            yield return TimerService.Instance.WaitWithTimeStop(0.5f);
            explodeRange.SetActive(false);
            // Deactivates the parent object, not this one, after the range sprite is hidden.
            transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化爆炸范围
        /// </summary>
        private void InitExplodeRange()
        {
            // Converts the world radius into sprite scale, divided by resourceCharacter's x scale;
            // y is squashed by the oval texture ratio and the rotation is negated so the oval
            // stays upright.
            float ratio = FTConfig.range2spiteRatio * hitRadius / resourceCharacter.transform.localScale.x;
            explodeRange.transform.localPosition = new Vector3(0, -0.5f, 0);
            explodeRange.transform.localScale = new Vector3(1, 1 / FTConfig.ovalLWTextureRatio, 1) * ratio;
            explodeRange.transform.localEulerAngles = -this.transform.localEulerAngles;
        }
    }
}
