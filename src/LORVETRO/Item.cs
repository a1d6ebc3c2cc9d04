/*
 * A dropped pickup. Init flies it along a Bezier arc to its landing point, and only then is its
 * trigger collider enabled. After landing, the player collects it by touch, and the
 * PlayerService's ShiLing, if it is in the 跟随 state and within range, is switched to 探索 toward it.
 * Collect adds the item to the bag once, hides the object and plays a disappear effect at its
 * spot. The toriCanCollect flag and a three-second timer gate whether the ShiLing is sent.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class Item : MonoBehaviour
    {
        public ItemData itemData { get; set; }
        
        /// <summary>
        /// Detection radius for the ShiLing. Awake lowers it to 3 on two maps.
        /// </summary>
        private float toriDetectRange = 6f;

        private Vector3 dropTargetPos;

        private bool collectFlag = false;

        /// <summary>
        /// World distance per Bezier sample. Init uses it to turn the drop distance into a point
        /// count.
        /// </summary>
        private float distanceRatio = 0.2f;

        private int pathIndex = 0;

        private Vector3[] linePoints;

        private CircleCollider2D circleCollider;

        /// <summary>
        /// 托莉是否可以收集
        /// </summary>
        public bool toriCanCollect = false;

        private float disableToriCollectTime = 0f;
        
        private void Awake()
        {
            if (MapMgr.nowMapId == EGameMap.生活区 || MapMgr.nowMapId == EGameMap.关卡1_7)
            {
                toriDetectRange = 3;
            }
            circleCollider = transform.GetComponent<CircleCollider2D>();
            // The collider stays off until the drop arc ends. Until then Update returns early and
            // contact pickup cannot happen.
            circleCollider.enabled = false;
            FTHelper.FindChildNodeComponent<SpriteRenderer>(gameObject, "帧").sortingOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset;
        }

        private void Update()
        {
            if (!circleCollider.enabled) return;
            if (!FTConfig.IsPlayerControllable) return;
            if (!toriCanCollect)
            {
                // Once more than 3 seconds have passed since disableToriCollectTime, the flag
                // turns back on. Until then Update stops here.
                if (Time.time - disableToriCollectTime > 3f)
                {
                    toriCanCollect = true;
                    disableToriCollectTime = Time.time;
                }
                else
                {
                    return;
                }
            }
            ShiLing sl = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            if (sl != null)
            {
                if (sl.aiState == EAIState.跟随)
                {
                    // Only a ShiLing in the 跟随 state and within toriDetectRange is switched to 探索
                    // for this item.
                    if (Vector3.Distance(transform.position, sl.transform.position) <= toriDetectRange)
                    {
                        sl.SetAI(EAIState.探索, this);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化设置
        /// </summary>
        /// <param name="itemData">物品</param>
        /// <param name="dropPos">产生位置</param>
        /// <param name="dropTargetPos">抛物线终点</param>
        public void Init(ItemData itemData, Vector3 dropPos, Vector3 dropTargetPos)
        {
            gameObject.SetActive(true);
            circleCollider.enabled = false;
            this.itemData = itemData;
            this.dropTargetPos = dropTargetPos;
            transform.position = dropPos;
            pathIndex = 0;
            // Sample count is the straight-line distance divided by 0.2, rounded. For example,
            // points 3 units apart give 15.
            int num = Mathf.RoundToInt(Vector3.Distance(dropPos, dropTargetPos) / distanceRatio);
            // The control point is the midpoint raised 2 units, which makes the flight an upward
            // arc.
            Vector3 midPos = (dropPos + dropTargetPos) * 0.5f + new Vector3(0, 2f, 0);
            linePoints = FTGraphic.GetBeizerList( dropPos, midPos, dropTargetPos, num);
            StartCoroutine(IEDrop());
        }

        //用于呼唤收集的计时，避免离得近的时候，托莉不去收集一直返回小女孩
        public void DisableToriCollect()
        {
            toriCanCollect = false;
            disableToriCollectTime = Time.time;
        }

        public void Collect()
        {
            // collectFlag makes Collect add to the bag only once per drop. IEDrop resets it on
            // landing.
            if (!collectFlag)
            {
                collectFlag = true;
                GameFacade.GetBagMgr().IncreaseItemInBag(itemData.itemId, itemData.num, itemData.itemType);
                gameObject.SetActive(false);
                GameObject effect = SingletonMonoBehaviour<GoCacheService>.Instance.BagDisappear;
                effect.SetActive(true);
                effect.transform.position = transform.position;
            }
        }

        System.Collections.IEnumerator IEDrop()
        {
            // Paused frames yield without advancing. A curve with no points skips the flight
            // entirely.
            while (linePoints.Length!=0&&pathIndex < linePoints.Length - 1)
            {
                if (!FTConfig.stopTimeFlag)
                {
                    // Each unpaused frame moves partway between consecutive points and advances
                    // the index, so the flight takes about one frame per point.
                    transform.position = Vector3.Lerp(linePoints[pathIndex], linePoints[pathIndex + 1], Time.deltaTime * 10);
                    pathIndex += 1;
                }
                yield return null;
            }
            if (linePoints.Length != 0)
            {
                // Snaps to the final point, because the lerp never fully reaches it.
                transform.position = linePoints[linePoints.Length - 1];
            }
            
            circleCollider.enabled = true;
            collectFlag = false;
            // Item id 99 lands with ShiLing collection turned off, so the timer in Update decides
            // when it turns back on.
            if (itemData.itemId == 99)
            {
                toriCanCollect = false;
            }
            else
            {
                toriCanCollect = true;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Contact pickup happens only while the player has control.
            if (FTConfig.IsPlayerControllable)
            {
                if (FTHelper.IsPlayer(collision))
                {
                    Collect();
                }
            }
        }
    }
}
