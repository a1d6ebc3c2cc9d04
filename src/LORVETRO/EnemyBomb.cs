/*
 * Enemy bomb thrown at a target point. Init starts the throw and sets a callback that changes the
 * sprite's animation and starts Explode. Explode shows an oval range and fades in a highlight over
 * the skill's stay time. It then places a cached explosion effect, hides the bomb by zero scale,
 * shakes the hero's screen and damages players and enemies in the oval through the thrower. Half a
 * second later the bomb hides itself.
 */
namespace LORVETRO
{
    using Stars;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class EnemyBomb : ThrowProp
    {
        /// <summary>
        /// Shared by all bombs; incremented once per Init.
        /// </summary>
        static int bombCount = 0;
        EnemySkill enemySkill;
        RoleCharacter thrower;
        GameObject explodeRange;
        float hitRange;
        Transform mainSpriteTrans;
        SpriteRenderer hightLightSprite;

        public void Init(Vector3 targetPos, RoleCharacter thrower, EnemySkill enemySkill)
        {
            bombCount++;
            this.thrower = thrower;
            this.enemySkill = enemySkill;
            mainSpriteTrans = FTHelper.FindChildNode(gameObject, "Sprite");
            hightLightSprite = FTHelper.FindChildNodeComponent<SpriteRenderer>(gameObject, "高亮");
            // The highlight starts transparent; Explode fades it to opaque.
            hightLightSprite.color = new Color(1f, 1f, 1f, 0);

            explodeRange = FTHelper.FindChildNode(gameObject, "爆炸范围").gameObject;
            explodeRange.SetActive(false);

            Throw(targetPos);
            callBack = () =>
            {
                FTHelper.FindChildNode(gameObject, "Sprite").GetComponent<Animator>().SetInteger("EMotion", 1);
                StartCoroutine(Explode());
            };
        }

        void InitExplodeRange()
        {
            this.hitRange = this.enemySkill.hitRange;

            // sprite对已存储的游戏范围比例
            float ratio = FTConfig.range2spiteRatio * enemySkill.hitRange / transform.localScale.x;
            explodeRange.transform.localScale = new Vector3(1f, 1f / FTConfig.ovalLWTextureRatio, 1f) * ratio;
        }

        // 爆炸
        IEnumerator Explode()
        {
            InitExplodeRange();
            explodeRange.SetActive(true);
            var bombPos = transform.position;

            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudio.自爆精灵爆炸, 1f, false, EAudioType.音效, 0f);
            float timeCount = 0;
            float timeMax = enemySkill.stayTime;
            // Only unpaused frames count, so the fuse lasts stayTime seconds of unstopped play;
            // halfway through, the highlight alpha is 0.5.
            while (timeCount <= timeMax)
            {
                yield return null;
                if (FTConfig.stopTimeFlag == false)
                {
                    timeCount += Time.deltaTime;
                    var alpha = Mathf.Lerp(0, 1f, timeCount / timeMax);
                    hightLightSprite.color = new Color(1f, 1f, 1f, alpha);
                    hightLightSprite.transform.localEulerAngles = mainSpriteTrans.localEulerAngles;
                }
            }

            hightLightSprite.color = new Color(1f, 1f, 1f, 1);

            var explodeBomb = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeBomb;
            explodeBomb.SetActive(true);
            explodeBomb.transform.localScale = Vector3.one;
            explodeBomb.transform.position = bombPos;

            // Zero scale hides the bomb while its coroutine keeps running.
            this.transform.localScale = Vector3.zero;

            // 爆炸
            if (this.thrower)
            {
                Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.VibrateScreen(Vector3.down * 1f);
                var allObjs = FTGraphic.GetRolesInOval(this.transform.position, hitRange, new string[] { "Player", "Enemy" });
                if (allObjs.Count > 0)
                {
                    AttackParam attackParam = new AttackParam(enemySkill.harmRate, enemySkill.beAttackedMove);
                    // Two thirds of harmRate, e.g. 3 gives 2.
                    attackParam.attackEnemyDebuff = enemySkill.harmRate  *2 / 3;
                    this.thrower.AttackHarm(allObjs, attackParam);
                }
            }

            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5F);
            this.gameObject.SetActive(false);
            explodeRange.SetActive(false);
        }
    }

}
