/*
 * On Start, for every EDecorateType except 无, reads the chosen item id from the SceneProxy's
 * DecorateDic and uses that item's table name to load a prefab from a fixed folder. It then places
 * the prefab under parentNode and adds FTConfig.mapSortOrder to its SpriteRenderers.
 */
using UnityEngine;

namespace LORVETRO
{
    public class LoadFurniture : MonoBehaviour
    {
        public Transform parentNode;

        private void Start()
        {
            SceneProxy sceneProxy = (Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy);

            // 改变自定义部分的家具类型
            foreach (EDecorateType decorateType in System.Enum.GetValues(typeof(EDecorateType)))
            {
                if (decorateType == EDecorateType.无) continue;
                uint itemId = sceneProxy.DecorateDic[decorateType];
                ItemTable itemTable = TableService.GetItemTable(itemId);
                GameObject newFurniture = Stars.ResourceMgr.GetGameObject("Prefabs\\Map\\texture\\酒馆二楼\\可替换组件\\" + itemTable.name + ".prefab", null, decorateType.ToString());
                // SetParent keeps the world position by default, so the prefab's own local offset
                // is saved first and reapplied relative to parentNode.
                Vector3 oldPosition = newFurniture.transform.localPosition;
                newFurniture.transform.SetParent(parentNode);
                newFurniture.transform.localPosition = oldPosition;
                FTHelper.AddRenderOrder<SpriteRenderer>(newFurniture.transform, FTConfig.mapSortOrder);
            }
        }
    }
}
