/*
 * Runs Sohei's pull attack. OnMotion plays the diagonal skill-3 opening and records the matching
 * skill-4 loop in stayMotion. NextState switches to that loop, shows the attract effect at Sohei
 * and begins the stay phase. During the stay phase, MyUpdate pulls players inside an oval toward
 * Sohei every intervalTime until stayTime exceeds attackData.stayTime, then moves to 攻击后摇. OnStop
 * hides the effect.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SoheiStateAttract : SoheiStateCombat
    {
        /// <summary>
        /// Set only for diagonal facings; if it stays None, NextState plays no loop animation.
        /// </summary>
        private EMotion stayMotion;
        /// <summary>
        /// True from NextState until the stay time runs out; MyUpdate does nothing before that.
        /// </summary>
        private bool startStay;
        private float stayTime;
        private float moveTimeCount;
        private GameObject effectGo;

        public SoheiStateAttract(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            stayMotion = EMotion.None;
            startStay = false;
            stayTime = 0;
            moveTimeCount = 0;
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Sohei_1_1, 1, false, EAudioType.音效);
        }

        public override void OnStop()
        {
            base.OnStop();
            // effectGo is null until NextState first runs, so the check covers a stop during the
            // opening.
            if (effectGo)
            {
                effectGo.SetActive(false);
            }
        }

        public override void NextState()
        {
            if (stayMotion != EMotion.None)
            {
                roleCharacter.PlayMotion(stayMotion);
            }
            effectGo = SingletonMonoBehaviour<GoCacheService>.Instance.SoheiAttract;
            effectGo.SetActive(true);
            effectGo.transform.position = sohei.transform.position;
            startStay = true;
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    stayMotion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    stayMotion = EMotion.斜下技能4;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (startStay)
            {
                // The elapsed time is checked before it is incremented, so the switch comes one
                // frame after the limit is passed, and the rest of that frame's update still runs.
                if (stayTime > attackData.stayTime)
                {
                    startStay = false;
                    sohei.SetSequentState(ERoleState.攻击后摇);
                }
                stayTime += Time.deltaTime;
                // The pull happens in pulses, once each time moveTimeCount passes intervalTime.
                if (moveTimeCount > attackData.intervalTime)
                {
                    moveTimeCount = 0;
                    Vector3 atkPos = sohei.transform.position;
                    // Each character found in the oval with the "Player" tag is enumerated as a
                    // Player.
                    foreach (Player character in FTGraphic.GetCharactersInOval(atkPos, attackData.attackRangeA, "Player"))
                    {
                        Vector3 targetPos = character.transform.position;
                        // Players are pulled no closer than 0.6 to Sohei; anyone already inside
                        // that radius is left alone.
                        float dis = Vector3.Distance(atkPos, targetPos) - 0.6f;
                        if (dis > 0)
                        {
                            Vector3 dir = (atkPos - targetPos).normalized;
                            // The step is clamped to the remaining gap: with moveDistance 1 and
                            // dis 0.4 the player moves 0.4 and stops at the 0.6 ring.
                            float moveDis = attackData.moveDistance > dis ? dis : attackData.moveDistance;
                            character.PhysicMove(dir, moveDis, true, PhysicMoveType.击打后退);
                        }
                    }
                }
                moveTimeCount += Time.deltaTime;
            }
        }
    }
}
