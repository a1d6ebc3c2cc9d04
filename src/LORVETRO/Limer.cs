/*
 * Slime enemy that reacts to each hit outside time stop by throwing a cached mini slime away from
 * its attacker and playing a hit sound chosen by enemy type. The mini slime is taken from
 * GoCacheService, placed at the slime's position and activated. The coroutine then waits until its
 * animator is ready before calling Throw with the be-attacked physics data.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class Limer : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            shadowScale = 2f;

            headPos = new Vector3(0, 1.4f, 0);
            centerOffest = new Vector2(0, 0.2f);
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            base.BeATK(beAttackParam);

            if (!FTConfig.stopTimeFlag)
            {
                //每次被攻击投掷小果冻
                StartCoroutine(ThrowMiniSlimer(beAttackParam));
                // 毒莱姆 gets its own hit sound, and any other id uses the regular slime sound.
                EAudioId audio = enemyId == EEnemyId.毒莱姆 ? EAudioId.毒史莱姆被攻击 : EAudioId.史莱姆被攻击;
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)audio, 1.0f, false, EAudioType.音效);
            }
        }

        IEnumerator ThrowMiniSlimer(BeAttackParam beAttackParam)
        {
            Vector3 startPos = transform.position;

            // The angle runs from the slime to the attacker, or to beAttackParam.emptyPos when
            // there is no attacker.
            float beAttackAngle = beAttackParam.attacker != null ? FTGraphic.LineToStartXAngle(startPos, beAttackParam.attacker.transform.position) : FTGraphic.LineToStartXAngle(startPos, beAttackParam.emptyPos);

            EnemyPhysics attackData = (EnemyPhysics)GetAttackData(ERoleState.被攻击, 0);

            //小果冻道具克隆INSTANCE
            GameObject propObj = null;
            if (enemyId == EEnemyId.史莱姆)
            {
                propObj = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MiniSlimer;
            }
            else if (enemyId == EEnemyId.毒莱姆)
            {
                propObj = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.MiniPlimer;
            }
            propObj.transform.position = startPos;
            propObj.SetActive(true);

            MiniLimer miniLimer = propObj.GetComponent<MiniLimer>();
            // Throw needs the prop's animator, which may not be ready on the frame the object is
            // activated, so this polls once per frame.
            while (miniLimer == null || miniLimer.propAnima2D == null || miniLimer.propAnima2D.animator == null)
            {
                yield return null;
            }

            miniLimer.Throw(beAttackAngle, attackData, this);
        }
    }
}
