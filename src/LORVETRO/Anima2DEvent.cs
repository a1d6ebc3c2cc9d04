/*
 * Holds methods that 2D animations call as animation events. They hide the object, pop a head-word
 * bubble, reset an expression, freeze the Animator during time stop and re-sort sprites around the
 * elevator. The three Change_SpriteRendering_Layer methods read the same bases from FTConfig
 * (mapSortOrder and roleSortOrderOffset) and reorder the elevator's own child sprites and the
 * current map's sprites taken from MapMgr. They then apply overrides for a few specific maps.
 * Which of the three runs decides whether the elevator, walls and ground draw behind or in front
 * of sprites at the role base.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 用于2D动画的通用事件方法
    /// </summary>
    public class Anima2DEvent : MonoBehaviour
    {
        /// <summary>
        /// Turns off the whole GameObject, so any animation on it stops with it.
        /// </summary>
        public void DeactiveOnStop()
        {
            gameObject.SetActive(false);
        }

        public void ShowWordPeng()
        {
            //小表情 --碗掉 -- 嘭
            GameObject go = SingletonMonoBehaviour<GoCacheService>.Instance.HeadWord;
            go.SetActive(true);
            //自动
            FollowTarget ft = go.transform.GetOrAddComponent<FollowTarget>();
            // Init gets no target and a zero offset here, and the position is then set by hand to
            // 0.3 units above this object.
            ft.Init(null, Vector3.zero);
            //手动
            go.transform.position = transform.position + new Vector3(0, 0.3f, 0);
            go.GetComponent<FTWord>().Show(EHeadWord.嘭);
        }

        public void HideExpress()
        {
            // Resets the EExpress parameter to 0 before hiding, so the Animator is back at that
            // value the next time the object is shown.
            GetComponent<Animator>().SetInteger("EExpress", 0);
            gameObject.SetActive(false);
            // If this object sits under a UIGrid, the grid lays out its children again after this
            // one has been hidden.
            UIGrid grid = transform.GetComponentInParent<UIGrid>();
            if (grid)
                grid.Reposition();
        }

        public void EnterVolatilization()
        {
            GetComponent<Animator>().SetBool("Volatilization", true);
        }

        public void CheckTimeStop()
        {
            // Sets the speed to 0 only while the time-stop flag is on; when the flag is off the
            // current speed is left as it is.
            if (FTConfig.stopTimeFlag)
            {
                GetComponent<Animator>().speed = 0f;
            }
        }

        private void SetSpriteOrder(GameObject go, string spriteName, int order)
        {
            // The path may name nested children, as the "组件/..." paths below do. The lookup result
            // is used directly, so the child must exist and carry a SpriteRenderer.
            FTHelper.FindChildNodeComponent<SpriteRenderer>(go, spriteName).sortingOrder = order;
        }

        /// <summary>
        /// 升降机生效后总层级调整
        /// </summary>
        public void Change_SpriteRendering_Layer_Reduce()
        {
            // Every order is relative to mapOrder or to roleOrder = mapOrder +
            // roleSortOrderOffset. For example, with mapSortOrder 10 and an offset of 100,
            // roleOrder is 110; this method puts the outer shell at 58, while
            // Change_SpriteRendering_Layer_Add puts it at 112.
            int mapOrder = FTConfig.mapSortOrder;
            int roleOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset;
            MapMgr mapMgr = GameFacade.GetMapMgr();
            GameObject nowMain = mapMgr.nowMapTrans.gameObject;
            //设置九区域层级
            SetSpriteOrder(gameObject, "升降机外层", mapOrder + 48);
            SetSpriteOrder(gameObject, "升降机内层", mapOrder + 4);
            SetSpriteOrder(gameObject, "吊机", mapOrder + 49);
            SetSpriteOrder(gameObject, "折叠门关闭状态", mapOrder + 47);
            SetSpriteOrder(nowMain, "挡住升降梯的铁架", mapOrder + 50);
            // These are separate ifs, but nowMapId holds one value, so at most one map block runs.
            if (MapMgr.nowMapId == EGameMap.生活区)
            {
                //墙是背景，但电线是之后的预制体，单独设置
                SetSpriteOrder(nowMain, "组件/墙", mapOrder + 50);

                // Turns back on the wall-mask collider that Change_SpriteRendering_Layer_Add
                // switches off.
                nowMain.FindChildNode("地图网格/墙遮罩碰撞体").gameObject.SetActive(true);

                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.初始房间)
            {
                //墙是背景，但电线是之后的预制体，单独设置
                SetSpriteOrder(nowMain, "组件/电线", mapOrder + 181);
                //初始房间修改无需遮挡人物的组件到背景层
                SetSpriteOrder(nowMain, "组件/遮挡", mapOrder);
            }
            // Here the frame, wall and crate move to roleOrder itself. The character found for
            // ECharacter.角色_猫搬运工 gets the same order on its model's renderers, but only if it is
            // present in the current map.
            if (MapMgr.nowMapId == EGameMap.关卡1_9)
            {
                SetSpriteOrder(nowMain, "组件/挡住升降梯的铁架", roleOrder);
                //墙是背景，但墙上之后有个道具，人物应该显示在道具之前，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder);
                SetSpriteOrder(nowMain, "组件/木箱", roleOrder);
                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);
                Character c2074 = mapMgr.FoundCharacter((int)ECharacter.角色_猫搬运工);
                if (c2074)
                {
                    FTHelper.SetRenderOrder<SpriteRenderer>(((ResourceCharacter)c2074).modelGo.transform, roleOrder);
                }
            }
            if (MapMgr.nowMapId == EGameMap.关卡2_1)
            {
                //墙是背景，但墙上之后有个道具，人物应该显示在道具之前，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder);
                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.关卡3_1)
            {
                //墙是背景，但墙上之后有个道具，人物应该显示在道具之前，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder);
            }
        }

        /// <summary>
        /// Counterpart of Change_SpriteRendering_Layer_Reduce. It lifts the elevator shell, crane,
        /// open-door sprite and frame to roleOrder + 1 to + 4 and the listed map walls to roleOrder
        /// + 5, above anything at roleOrder.
        /// </summary>
        public void Change_SpriteRendering_Layer_Add()
        {
            int mapOrder = FTConfig.mapSortOrder;
            int roleOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset;
            MapMgr mapMgr = GameFacade.GetMapMgr();
            GameObject nowMain = mapMgr.nowMapTrans.gameObject;

            SetSpriteOrder(gameObject, "升降机外层", roleOrder + 2);
            SetSpriteOrder(gameObject, "升降机内层", mapOrder + 4);
            SetSpriteOrder(gameObject, "吊机", roleOrder + 3);
            SetSpriteOrder(gameObject, "折叠门开启状态1", roleOrder + 1);
            SetSpriteOrder(nowMain, "挡住升降梯的铁架", roleOrder + 4);
            if (MapMgr.nowMapId == EGameMap.初始房间)
            {
                //初始房间修改无需遮挡人物的组件到背景层
                SetSpriteOrder(nowMain, "组件/遮挡", mapOrder);
                SetSpriteOrder(nowMain, "组件/电线", roleOrder + 5);
            }
            if (MapMgr.nowMapId == EGameMap.生活区)
            {
                //墙是背景，但电线是之后的预制体，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 5);//墙上电线

                // Turns the wall-mask collider off; Reduce and Add2 turn it back on.
                nowMain.FindChildNode("地图网格/墙遮罩碰撞体").gameObject.SetActive(false);

                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.关卡1_9)
            {
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 5);
                SetSpriteOrder(nowMain, "组件/木箱", roleOrder + 5);

                // Moves the ground to the Default layer, which the inline note says keeps it from
                // being taken as a grid cell. Add2 restores the Map layer; Reduce leaves the layer
                // unchanged.
                nowMain.FindChildNode("组件/地面").gameObject.layer = LayerMask.NameToLayer("Default");//防止被当成格子
                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);

                Character c2074 = mapMgr.FoundCharacter((int)ECharacter.角色_猫搬运工);
                if (c2074)
                {
                    FTHelper.SetRenderOrder<SpriteRenderer>(((ResourceCharacter)c2074).modelGo.transform, roleOrder + 5);
                }
            }
            if (MapMgr.nowMapId == EGameMap.关卡2_1)
            {
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 5);
                nowMain.FindChildNode("组件/地面").gameObject.layer = LayerMask.NameToLayer("Default");//防止被当成格子
                SetSpriteOrder(nowMain, "组件/地面", mapOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.关卡3_1)
            {
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 5);
            }
        }

        /// <summary>
        /// Third arrangement. The closed-door sprite goes to roleOrder + 3 and the ground rises to
        /// roleOrder + 6. Walls, crates and the 角色_猫搬运工 model go to roleOrder + 7, one above the
        /// ground. In 初始房间 the 遮挡 part is lifted to roleOrder + 5 instead of the map base the other
        /// two methods use.
        /// </summary>
        public void Change_SpriteRendering_Layer_Add2()
        {
            int mapOrder = FTConfig.mapSortOrder;
            int roleOrder = FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset;
            MapMgr mapMgr = GameFacade.GetMapMgr();
            GameObject nowMain = mapMgr.nowMapTrans.gameObject;
            //设置九区域层级
            SetSpriteOrder(gameObject, "升降机外层", roleOrder + 2);
            SetSpriteOrder(gameObject, "升降机内层", mapOrder + 4);
            SetSpriteOrder(gameObject, "吊机", roleOrder + 3);
            SetSpriteOrder(gameObject, "折叠门关闭状态", roleOrder + 3);
            SetSpriteOrder(nowMain, "挡住升降梯的铁架", roleOrder + 4);
            if (MapMgr.nowMapId == EGameMap.初始房间)
            {
                //初始房间修改无需遮挡人物的组件到背景层
                SetSpriteOrder(nowMain, "组件/遮挡", roleOrder + 5);
                SetSpriteOrder(nowMain, "组件/电线", roleOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.生活区)
            {
                //墙是背景，但电线是之后的预制体，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 5);//墙上电线

                nowMain.FindChildNode("地图网格/墙遮罩碰撞体").gameObject.SetActive(true);

                SetSpriteOrder(nowMain, "组件/地面", roleOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.关卡1_9)
            {
                //墙是背景，但墙上之后有个道具，人物应该显示在道具之前，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 7);
                SetSpriteOrder(nowMain, "组件/木箱", roleOrder + 7);

                // Restores the Map layer that Change_SpriteRendering_Layer_Add replaced with
                // Default.
                nowMain.FindChildNode("组件/地面").gameObject.layer = LayerMask.NameToLayer("Map");
                SetSpriteOrder(nowMain, "组件/地面", roleOrder + 6);
                Character c2074 = mapMgr.FoundCharacter((int)ECharacter.角色_猫搬运工);
                if (c2074)
                {
                    FTHelper.SetRenderOrder<SpriteRenderer>(((ResourceCharacter)c2074).modelGo.transform, roleOrder + 7);
                }
            }
            if (MapMgr.nowMapId == EGameMap.关卡2_1)
            {
                //墙是背景，但墙上之后有个道具，人物应该显示在道具之前，单独设置
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 7);
                nowMain.FindChildNode("组件/地面").gameObject.layer = LayerMask.NameToLayer("Map");
                SetSpriteOrder(nowMain, "组件/地面", roleOrder + 6);
            }
            if (MapMgr.nowMapId == EGameMap.关卡3_1)
            {
                SetSpriteOrder(nowMain, "组件/墙", roleOrder + 7);
            }
        }
    }
}
