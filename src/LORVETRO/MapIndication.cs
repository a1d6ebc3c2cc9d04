/*
 * Spawns an indicator prefab under this object at Start and configures it. The arrow sprite on "帧"
 * gets sorting order mapSortOrder + 50 + arrowSortOffset and z rotation arrowAngle. Unless the
 * type is 无, the minimap child named after the enum value is shown, rotated for 箭头 and 门, and
 * scaled per type through FTConfig.ScaleMinimapIcon. In the 白天 period on town outdoor or island
 * maps the arrow gets 0.5 alpha. Display needs Start to have set animator.
 */
using UnityEngine;

namespace LORVETRO
{
    //用于 剧情引导 场景切换指引
    public class MapIndication : MonoBehaviour
    {
        public EMapIndicationType mapIndicationType;
        [Header("箭头逆时针旋转(0=左下225度)")]
        public float arrowAngle;
        [Header("箭头图层偏移(默认+50)")]
        public int arrowSortOffset;

        SpriteRenderer spriteRenderer;
        Animator animator;
        void Start()
        {
            var sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            GameObject go = GameObject.Instantiate(Stars.ResourceMgr.GetGameObject("Animation\\地图\\指示\\地图指示.prefab", transform));
            animator = go.GetComponent<Animator>();
            Vector3 s = transform.localScale;//父节点的缩放要抵消 送小岛是0.4 缩放成了大圈位置会有偏差
            // Cancels the parent's x and y scale, so a parent scaled 0.4 gives the prefab 2.5 and
            // the indicator keeps its own size.
            go.transform.localScale = new Vector3(1 / s.x, 1 / s.y, 1);
            spriteRenderer = FTHelper.FindChildNodeComponent<SpriteRenderer>(go, "帧");
            spriteRenderer.sortingOrder = FTConfig.mapSortOrder + 50 + arrowSortOffset;
            spriteRenderer.transform.localEulerAngles = new Vector3(0, 0, arrowAngle);
            if (mapIndicationType != EMapIndicationType.无)
            {
                // The path is "小地图/" plus the enum name, so the child must be named exactly like
                // the enum value.
                Transform itemTrans = FTHelper.FindChildNode(go, "小地图/" + mapIndicationType.ToString());
                itemTrans.gameObject.SetActive(true);

                float scale = 1;
                // Types without a case here, such as 电梯, keep scale 1.
                switch (mapIndicationType)
                {
                    case EMapIndicationType.箭头:
                        scale = 0.6f;
                        itemTrans.localEulerAngles = new Vector3(0, 0, arrowAngle);
                        break;
                    case EMapIndicationType.门:
                        scale = 2.4f;
                        // The 门 icon is turned 90° further than the arrow angle.
                        itemTrans.localEulerAngles = new Vector3(0, 0, arrowAngle + 90);
                        break;
                    case EMapIndicationType.宝箱:
                        scale = 1.2f;
                        break;
                    case EMapIndicationType.烹饪:
                        scale = 0.45f;
                        break;
                    case EMapIndicationType.存档:
                    case EMapIndicationType.酒馆:
                        scale = 0.6f;
                        break;
                    case EMapIndicationType.工坊:
                    case EMapIndicationType.诊所:
                        scale = 0.75f;
                        break;
                    case EMapIndicationType.炼金:
                        scale = 0.7f;
                        break;
                    case EMapIndicationType.传送点:
                        scale = 2f;
                        break;
                }
                FTConfig.ScaleMinimapIcon(itemTrans.gameObject, scale);
            }

            if (sceneProxy.CurrentTimePeriod == ETimePeriod.白天)
            {
                if (FTHelper.IsTownOutdoor(MapMgr.nowMapId) || FTHelper.IsIsland(MapMgr.nowMapId))
                {
                    spriteRenderer.color = new Color(1, 1, 1, 0.5f);
                }
            }
        }

        public void Display(bool flag)
        {
            // Only 箭头, 门 and 电梯 drive the "active" bool; for other types Display has no effect.
            if (mapIndicationType == EMapIndicationType.箭头 || mapIndicationType == EMapIndicationType.门 || mapIndicationType == EMapIndicationType.电梯)
            {
                animator.SetBool("active", flag);
            }
        }
    }
}
