/*
 * Drops lightning at random points inside an area set by three transforms. Update counts down a
 * random interval. activationThunder moves this object, shows the effect and turns on the trigger
 * collider, and OnTriggerEnter2D damages the players and enemies it touches. The collider stays on
 * only for a short window while the effect is active, and time stop halts the countdown and
 * ignores hits.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class ThunderForLushanhu : MonoBehaviour
    {
        [Header("落雷特效")]
        public GameObject thunderEffect;
        public float playSpeed = 3;

        private ParticleSystem[] pars;


        [Header("生成落雷区域")]
        public Transform oPoint;
        public Transform xPoint;
        public Transform yPoint;
        private Vector3 ox;
        private Vector3 oy;

        [Header("落雷频率")]
        public float strikefrequencyMin = 1;    //最小触发频率
        public float strikefrequencyMax = 4;    //最大触发频率
        private float strikefrequency = 2;     //触发频率
        private float timer = 2;
        private float collTimer = 0.3f;    //碰撞体激活/持续时间



        private CircleCollider2D myColl;
        private float keMax;

        [System.Obsolete]
        private void Awake()
        {
            keMax = SingletonMonoBehaviour<TableService>.Instance.GetKeMax();

            // Every child particle system plays at playSpeed, and the effect is given
            // stopWhenTimeStop and a sorting order of mapSortOrder + 100.
            pars = thunderEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem par in pars)
            {
                par.playbackSpeed = playSpeed;
            }

            // The collider is forced to be a trigger of radius 1, whatever the prefab holds.
            myColl = GetComponent<CircleCollider2D>();
            myColl.isTrigger = true;
            myColl.radius = 1f;

            thunderEffect.transform.GetOrAddComponent<ParticleDeactive>().stopWhenTimeStop = true;
            thunderEffect.transform.GetOrAddComponent<ParticleSortingOrder>().sorting = FTConfig.mapSortOrder + 100;
        }
        /// <summary>
        /// ox and oy run from oPoint to xPoint and yPoint; the first strike waits a random time
        /// between the min and max frequency.
        /// </summary>
        void Start()
        {
            //方向
            ox = xPoint.localPosition - oPoint.localPosition;
            oy = yPoint.localPosition - oPoint.localPosition;

            strikefrequency = UnityEngine.Random.Range(strikefrequencyMin, strikefrequencyMax);
            timer = strikefrequency;

            // Overrides the 0.3 initializer, so each strike's collider window is 0.2 s.
            collTimer = 0.2f;
        }

        // Update is called once per frame
        void Update()
        {
            if (thunderEffect.activeSelf)
            {
                if (collTimer > 0)
                {
                    myColl.enabled = true;
                    collTimer -= Time.deltaTime;
                }
                else
                {
                    myColl.enabled= false;

                }
            }
            else
            {
                myColl.enabled = false;
                collTimer = 0.2f;
            }


            if (!FTConfig.stopTimeFlag)
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    // If the timer runs out while the previous effect is still showing, the timer
                    // stays negative and the strike fires on the first frame the effect is
                    // inactive.
                    if (!thunderEffect.activeSelf)
                    {
                        activationThunder();
                        timer = strikefrequency;
                    }
                }
            }


        }

        /// <summary>
        /// 激活落雷(落点随机)
        /// </summary>
        private void activationThunder()
        {
            float a = UnityEngine.Random.Range(0f, 1f);
            float b = UnityEngine.Random.Range(0f, 1f);

            strikefrequency = UnityEngine.Random.Range(strikefrequencyMin, strikefrequencyMax);

            // a and b in [0,1] pick a point in the parallelogram spanned by ox and oy; for
            // example, a = 0.5 and b = 0 lands halfway from oPoint toward xPoint.
            transform.position = oPoint.position + ox * a + oy * b;

            thunderEffect.SetActive(true);

            float curTime = Time.time;
            // lastAudioTime is static, so all instances share it and at most one strike sound
            // plays per 0.1 s.
            if (curTime - lastAudioTime > 0.1f)
            {
                lastAudioTime = curTime;
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.落雷, 1, false, EAudioType.音效, 0f);
            }

            myColl.enabled = true;
        }

        /// <summary>
        /// 上一个落雷声音播放时间
        /// </summary>
        private static float lastAudioTime = 0;

        //碰撞检查
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTConfig.stopTimeFlag)
                return;

            if (collision.CompareTag("Player"))
            {
                Player player = collision.GetComponentInParent<Player>();
                if (player != null)
                {
                    // A player loses a tenth of max HP (200 → 20), and CV_KE_ADD carries half of
                    // keMax; an enemy loses a fifth.
                    BeAttackParam param = new BeAttackParam(transform.position, player.GetMaxHp() / 10, 0);
                    player.BeATK(param);
                    Game.Get().SendNotification("CV_KE_ADD", keMax / 2);
                }
            }
            else if (collision.CompareTag("Enemy"))
            {
                Enemy enemy = collision.GetComponentInParent<Enemy>();
                if (enemy != null)
                {
                    BeAttackParam param = new BeAttackParam(transform.position, enemy.GetMaxHp() / 5, 0);
                    enemy.BeATK(param);
                }
            }
        }
    }
}
