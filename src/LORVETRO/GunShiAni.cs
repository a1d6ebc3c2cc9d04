/*
 * Moves and spins a physics body along two directions set by marker points, and knocks player
 * characters away. Start builds unit directions ax and ay from oPoint toward xPoint and yPoint,
 * places the body at bornPoint and launches it along ay. Each frame that time runs, the body spins
 * by angle * rotateSpeed and is pushed along ax; it is also pushed along ay between the "起落点" and
 * "地面" triggers. "停止点" sends it back to bornPoint, and a "Player"-tagged hit damages the Hero or
 * ShiLing and then drags them toward doorTrans. During FTConfig.stopTimeFlag the velocity and spin
 * are saved and zeroed, then RestoreARate ramps them back.
 */
using LORVETRO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class GunShiAni : MonoBehaviour
    {
        /// <summary>
        /// rotateSpeed is reset to rotateSpeedFirst at Start and on Restart. It then grows by
        /// angularAcceleration every moving frame and is capped at 15 in RotationSlef.
        /// </summary>
        [Range(0.1f, 10)][Header("角速度")] public float rotateSpeed = 2;
        public float rotateSpeedFirst = 2;
        [Range(0.001f, 0.08f)][Header("角加速度")] public float angularAcceleration = 0.04f;
        public Vector3 angle;
        public float moveSpeedFirst;
        public float axScale;
        public float ayScale;
        public Transform bornPoint;
        public Transform oPoint;
        public Transform xPoint;
        public Transform yPoint;
        public Transform doorTrans;
        public Vector3 roleRotateSpeed = new Vector3(0, 0, 1000);
        public float hitOffSpeed = 15;

        bool hasStoped = false;
        Vector2 stopMoveSpeed;
        float stopRotateSpeed;

        Vector2 ax;
        Vector2 ay;
        bool isFalling;
        bool IsHeroBumped;
        bool IsShilingBumped;
        /// <summary>
        /// hasPlayed is static and shared by every instance. Each Start clears it, so the hit movie
        /// plays once per hero bump after that.
        /// </summary>
        static bool hasPlayed;
        Rigidbody2D myRgBody;
        bool isReRolling;

        private void Awake()
        {
            myRgBody = GetComponent<Rigidbody2D>();
            // With FTConfig.setupConfig.isTrc set, this script gives the body no launch speed and
            // no push forces; only the spin remains.
            if (FTConfig.setupConfig.isTrc)
            {
                moveSpeedFirst = 0;
                axScale = 0;
                ayScale = 0;
            }
        }

        void Start()
        {
            // Only x and y of each marker offset are kept before normalizing, so ax and ay are
            // unit vectors in the 2D plane.
            ax = new Vector2((xPoint.position - oPoint.position).x, (xPoint.position - oPoint.position).y).normalized;
            ay = new Vector2((yPoint.position - oPoint.position).x, (yPoint.position - oPoint.position).y).normalized;

            transform.position = bornPoint.position;
            myRgBody.velocity = ay * moveSpeedFirst;
            rotateSpeed = rotateSpeedFirst;
            hasPlayed = false;
        }
        void Update()
        {
            if (FTConfig.stopTimeFlag)
            {
                // hasStoped makes the save happen once per stop. Without it, the zeroed values
                // would overwrite the saved velocity and spin on the next stopped frame.
                if (!hasStoped)
                {
                    stopMoveSpeed = myRgBody.velocity;
                    stopRotateSpeed = rotateSpeed;
                    hasStoped = true;
                }
                myRgBody.velocity = Vector2.zero;
                rotateSpeed = 0;
            }
            else
            {
                // On the first frame after a stop, RestoreARate starts. RotationSlef and
                // MoveForward still run in that same frame.
                if (hasStoped)
                {
                    StartCoroutine(RestoreARate());
                    hasStoped = false;
                }
                RotationSlef();
                MoveForward();
            }
            // Bump handling runs even while time is stopped, so knocked characters keep flying
            // toward doorTrans.
            if (IsHeroBumped)
            {
                HitOffCharacter(Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero);
                if (!hasPlayed)
                {
                    hasPlayed = true;
                    FTConfig.cameraLock = true; //相机锁定玩家
                    GameFacade.GetEventMgr().PlayMovie("小岛地图/陆珊瑚关卡" + 3 + "撞飞");
                }
            }
            if (IsShilingBumped)
            {
                ShiLing shiLing = Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                HitOffCharacter(shiLing);
                // ShiLing is dragged until its sequentState reaches value 105. Its rotation,
                // collider, flags and sprite order are then restored and the drag ends.
                // IsHeroBumped is only ever set to true in this class.
                if (shiLing.sequentState == (ERoleState)105)
                {
                    shiLing.transform.localEulerAngles = Vector3.zero;
                    shiLing.EnableCollider(true);
                    shiLing.woodenChild = false;
                    shiLing.isLeaving = false;
                    shiLing.SetSpriteOrder(shiLing.roleAnima2D.transform, 0);
                    IsShilingBumped = false;
                }
            }
        }
        /// <summary>
        /// Ramps linearly over 30 s of scaled time, so at 15 s velocity and spin are half their
        /// saved values. It quits early if time stops again or isReRolling is cleared by "停止点" or
        /// "地面". Only an uninterrupted run sets the exact saved values at the end.
        /// </summary>
        IEnumerator RestoreARate()
        {
            isReRolling = true;
            float timeCount = 0;
            float timeMax = 30;
            while (timeCount <= timeMax)
            {
                yield return null;
                if (FTConfig.stopTimeFlag || !isReRolling) break;
                timeCount += Time.deltaTime;

                float r = timeCount / timeMax;
                myRgBody.velocity = stopMoveSpeed * r;
                rotateSpeed = Mathf.Lerp(0, stopRotateSpeed, r);
            }
            if (!FTConfig.stopTimeFlag && isReRolling)
            {
                myRgBody.velocity = stopMoveSpeed;
                rotateSpeed = stopRotateSpeed;
            }
        }
        void RotationSlef()
        {
            // angle * rotateSpeed degrees and the angularAcceleration step are applied once per
            // Update call, with no deltaTime factor.
            transform.Rotate(angle * rotateSpeed, Space.Self);
            rotateSpeed += angularAcceleration;
            if (rotateSpeed >= 15)
            {
                rotateSpeed = 15;
            }
        }
        void MoveForward()
        {
            // The ay push is applied only while isFalling, that is, between entering "起落点" and
            // touching "地面".
            myRgBody.AddForce(ax * axScale);
            if (isFalling)
            {
                myRgBody.AddForce(ay * ayScale);
            }
        }

        void Restart()
        {
            transform.position = bornPoint.position;
            myRgBody.velocity = ay * moveSpeedFirst;
            rotateSpeed = rotateSpeedFirst;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == "停止点")
            {
                // After a hero bump, "停止点" is ignored and the body keeps going. Otherwise any ramp
                // is cancelled and the body restarts from bornPoint.
                if (!IsHeroBumped)
                {
                    isReRolling = false;
                    Restart();
                }
            }
            if (collision.name == "起落点")
            {
                isFalling = true;
            }
            if (collision.name == "地面")
            {
                isFalling = false;
                isReRolling = false;
                // Keeps only the part of the velocity along ax. For example, (3, -4) with ax (1,
                // 0) becomes (3, 0).
                myRgBody.velocity = Vector2.Dot(myRgBody.velocity, ax) * ax;
            }

            if (collision.CompareTag("Player"))
            {
                Hero hero = collision.GetComponentInParent<Hero>();
                ShiLing shiLing = collision.GetComponentInParent<ShiLing>();

                // Player hits are ignored while time is stopped. The Is*Bumped flags make each
                // character take the hit once.
                if (!FTConfig.stopTimeFlag)
                {
                    if (hero != null && !IsHeroBumped)
                    {
                        // The hero passes HP / 2 to BeATK and ShiLing passes HP / 2 - 1. Each then
                        // loses its collider and is moved to sprite order 1 while it is being
                        // dragged.
                        BeAttackParam param = new BeAttackParam(null, hero.info.attr.HP / 2, 0);
                        hero.BeATK(param);
                        hero.EnableCollider(false);
                        hero.allowControl = false;
                        hero.SetSpriteOrder(hero.roleAnima2D.transform, 1);
                        IsHeroBumped = true;
                    }
                    if (shiLing != null && !IsShilingBumped)
                    {
                        BeAttackParam param = new BeAttackParam(null, shiLing.info.attr.HP / 2 - 1, 0);
                        shiLing.BeATK(param);
                        shiLing.EnableCollider(false);
                        shiLing.woodenChild = true;
                        shiLing.isLeaving = true;
                        shiLing.SetSpriteOrder(shiLing.roleAnima2D.transform, 1);
                        IsShilingBumped = true;
                    }

                }
            }

        }
        /// <summary>
        /// Each call spins the character by roleRotateSpeed degrees per second (1000°/s on z by
        /// default). It also moves it toward doorTrans at hitOffSpeed units per second.
        /// </summary>
        void HitOffCharacter(Player player)
        {
            player.transform.localEulerAngles -= roleRotateSpeed * Time.deltaTime;
            player.transform.position = Vector3.MoveTowards(player.transform.position, doorTrans.position, hitOffSpeed * Time.deltaTime);
        }
    }
}
