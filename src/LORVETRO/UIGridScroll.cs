/*
 * Drives a scroll list built on a grid. One of the Init methods stores the item prefab and row
 * sizes. CreateItem and the typed creators clone that prefab under the grid and record the items
 * in interactiveList, and ReposInteractivsScroll gives each item a scroll mode before relaying out
 * the grid. The Scroll overloads then move the bar or spring the panel according to that mode.
 * Init must run before items are created, because CreateItem(string) and the typed creators use
 * the stored itemPrefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIGridScroll : MonoBehaviour
    {
        public UIScrollView scrollView;
        public UIScrollBar scrollBar;
        public UIGrid grid;

        public int itemHeight;
        public int cellHeight;
        public GameObject itemPrefab;
        public GameObject noneItem;

        /// <summary>
        /// Holds every item added through AddInteractive, and SetInteractiveRight walks it.
        /// ReposInteractivsScroll reads the grid's children instead.
        /// </summary>
        public List<UIInteractive> interactiveList { get; set; } = new List<UIInteractive>();
        /// <summary>
        /// When this is set, ReposInteractivsScroll shows noneItem if the grid has no UIInteractive
        /// children.
        /// </summary>
        public bool showNoneItem { get; set; }

        public void InitItemDefault(int itemWidth, bool showNoneItem = false)
        {
            // Handheld mode gives 80-pixel items in 70-pixel cells, so rows overlap by 10.
            // Otherwise items and cells are both 50.
            var itemHeight = FTConfig.HandheldMode ? 80 : 50;
            var cellHeight = FTConfig.HandheldMode ? itemHeight - 10 : itemHeight;
            // The prefab path picks the Handheld or Desktop variant. The loaded object is set up
            // once here and then becomes the template that CreateItem clones.
            var go = Stars.ResourceMgr.GetGameObject($"Prefabs\\UI\\UIListItem{(FTConfig.HandheldMode ? "Handheld" : "Desktop")}.prefab", transform, "ListItemPrefab");
            go.transform.GetOrAddComponent<UIListItem>().Init(itemWidth, itemHeight);
            Init(itemHeight, cellHeight, go, showNoneItem);
        }

        public void InitGoodDefault(int itemWidth)
        {
            var itemHeight = FTConfig.HandheldMode ? 80 : 50;
            var cellHeight = FTConfig.HandheldMode ? itemHeight - 10 : itemHeight;
            var go = Stars.ResourceMgr.GetGameObject($"Prefabs\\UI\\UIListGood{(FTConfig.HandheldMode ? "Handheld" : "Desktop")}.prefab", transform, "ListItemPrefab");
            go.transform.GetOrAddComponent<UIListGood>().Init(itemWidth, itemHeight, 10);
            // InitGoodDefault always turns showNoneItem on, while InitItemDefault leaves it to the
            // caller.
            Init(itemHeight, cellHeight, go, true);
        }

        public void Init(int itemHeight, int cellHeight, GameObject itemPrefab,
            bool showNoneItem = false, bool forbiddenScale = false)
        {
            // With isSteamDeck set, both sizes pass through FTConfig.GetScaleSize before being
            // stored, so the stored values and grid.cellHeight hold the scaled numbers.
            if (FTConfig.isSteamDeck)
            {
                itemHeight = FTConfig.GetScaleSize(itemHeight);
                cellHeight = FTConfig.GetScaleSize(cellHeight);
            }
            this.itemHeight = itemHeight;
            this.cellHeight = cellHeight;
            this.itemPrefab = itemPrefab;
            this.showNoneItem = showNoneItem;
            // Only the grid's cell height is written here, and its cell width stays as configured
            // on the grid.
            grid.cellHeight = cellHeight;
            FTConfig.AddLabelMono(itemPrefab, forbiddenScale);
        }

        public void SetView(int viewWidth, int viewHeight, Vector2 viewOffset, Vector2 sofeness, float barOffsetX, int barWidth, Color barColor)
        {
            // The panel is clipped to a viewWidth by viewHeight region shifted by viewOffset. The
            // drag collider gets the same size and vertical offset, so dragging covers the visible
            // area.
            var panel = scrollView.transform.GetComponent<UIPanel>();
            panel.clipOffset = viewOffset;
            panel.baseClipRegion = new Vector4(0, 0, viewWidth, viewHeight);
            panel.clipSoftness = sofeness;
            var drag = scrollView.transform.parent.GetComponentInChildren<UIDragScrollView>();
            if (drag != null)
            {
                var box = drag.transform.GetComponent<BoxCollider2D>();
                box.size = new Vector2(viewWidth, viewHeight);
                box.offset = new Vector2(0, viewOffset.y);
                drag.transform.localPosition = new Vector3(0, 0, 0.001f);
            }
            // viewWidth / 2 is integer division: a width of 401 puts the bar at x 200 plus
            // barOffsetX, at the same vertical offset as the clip region.
            scrollBar.transform.localPosition = new Vector3(viewWidth / 2 + barOffsetX, viewOffset.y, 0f);
            // Inactive sprites are included, so hidden bar parts also get the width, height and
            // color.
            foreach (var spr in scrollBar.transform.GetComponentsInChildren<UISprite>(true))
            {
                spr.width = barWidth;
                spr.height = viewHeight;
                spr.color = barColor;
            }
        }

        /// <summary>
        /// Expects the prefab to carry a UIListItem, which InitItemDefault adds. The T component is
        /// reused if present or added if not, then recorded in interactiveList.
        /// </summary>
        public T CreateInteractiveItem<T>(string goName, string labelText) where T : UIInteractive
        {
            var go = CreateItem(itemPrefab, goName);
            go.GetComponent<UIListItem>().SetText(labelText);
            var interactive = go.transform.GetOrAddComponent<T>();
            AddInteractive(interactive);
            return interactive;
        }

        /// <summary>
        /// Needs a prefab with UIListGood, as InitGoodDefault sets up. The clone is named after the
        /// item table, and the interactive copies its id, the table and the equipped flag.
        /// </summary>
        public T CreateInteractiveGood<T>(ItemTable itemTable, int num, int price, bool equiped = false) where T : UIInteractiveItem
        {
            var go = CreateItem(itemPrefab, itemTable.name);
            var listGood = go.GetComponent<UIListGood>();
            listGood.SetInfo(itemTable, num, price, equiped);
            var interactive = go.transform.GetOrAddComponent<T>();
            interactive.id = itemTable.id;
            interactive.itemTable = itemTable;
            interactive.equiped = equiped;
            AddInteractive(interactive);
            return interactive;
        }

        public GameObject CreateItem(string itemName)
        {
            return CreateItem(itemPrefab, itemName);
        }

        public GameObject CreateItem(GameObject fixPrefab, string itemName)
        {
            // Each clone is activated and parented to the grid at its origin with unit scale. It
            // also gets a UIDragScrollView pointing at this scroll view, so dragging on an item
            // scrolls the list.
            var go = Object.Instantiate(fixPrefab);
            go.name = itemName;
            go.SetActive(true);
            go.transform.SetParent(grid.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            var dragScroll = go.transform.GetOrAddComponent<UIDragScrollView>();
            dragScroll.scrollView = scrollView;
            return go;
        }

        public void AddInteractive(UIInteractive interactive)
        {
            interactiveList.Add(interactive);
        }

        /// <summary>
        /// Sets the right field of every recorded item to the same target.
        /// </summary>
        public void SetInteractiveRight(UIInteractive targetInteractive)
        {
            foreach (var interactive in interactiveList)
            {
                interactive.right = targetInteractive;
            }
        }

        public void Clear()
        {
            FTHelper.DestroyChildrenImmediate(grid.transform);
            interactiveList.Clear();
        }

        public void ReposInteractivsScroll()
        {
            // Half the number of cells that fit in the clip height, rounded down. A 520-high
            // region with 70-high cells gives 520 / 70 / 2 = 3.71, floored to 3.
            var halfShowNum = Mathf.FloorToInt(scrollView.transform.GetComponent<UIPanel>().baseClipRegion.w / cellHeight / 2);
            // Items come from the grid's children rather than interactiveList. Each item gets its
            // index, halfShowNum and the total count to choose its scroll mode.
            var children = grid.gameObject.GetComponentsInChildren<UIInteractive>();
            var count = children.Length;
            for (int i = 0; i < count; i++)
            {
                children[i].SetScrollMode(i, halfShowNum, count);
            }
            noneItem.SetActive(showNoneItem && count == 0);
            Reposition();
        }

        public void Reposition()
        {
            grid.Reposition();

            scrollView.UpdatePosition();
            // The bar is reset to 0 after each relayout, which is the same value Scroll uses for
            // the Top mode.
            scrollBar.value = 0;
            scrollBar.alpha = 1;
        }

        public void Scroll(GameObject go)
        {
            var interactive = go.GetComponent<UIInteractive>();
            if (interactive != null)
            {
                Scroll(interactive);
            }
        }

        /// <summary>
        /// Does nothing when the bar's collider is disabled. Top and Bottom jump the bar to 0 or 1,
        /// AutoCenter springs the panel so the item is centered, and any other mode leaves the view
        /// unchanged.
        /// </summary>
        public void Scroll(UIInteractive interactive, bool forceScroll = false)
        {
            if (!scrollBar.isColliderEnabled)
            {
                return;
            }
            switch (interactive.scrollMode)
            {
                case EScrollMode.Top:
                    scrollBar.value = 0;
                    break;
                case EScrollMode.Bottom:
                    scrollBar.value = 1;
                    break;
                case EScrollMode.AutoCenter:
                    CenterOn(interactive.transform);
                    break;
            }
        }

        public void Scroll(float vr)
        {
            // A zero input or a disabled bar leaves the value unchanged. A positive vr lowers the
            // value; for example, 0.5 with vr 0.1 becomes 0.4.
            if (vr != 0 && scrollBar.isColliderEnabled)
            {
                scrollBar.value -= vr;
            }
        }

        private void CenterOn(Transform target)
        {
            if (scrollView != null && scrollView.panel != null)
            {
                // Corners 0 and 2 are opposite corners, so their midpoint is the panel's world
                // center.
                var corners = scrollView.panel.worldCorners;
                Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
                CenterOn(target, panelCenter);
            }
        }

        private void CenterOn(Transform target, Vector3 panelCenter)
        {
            if (target != null && scrollView != null && scrollView.panel != null)
            {
                var panelTrans = scrollView.panel.cachedTransform;
                // Both points are converted into the panel's local space, so their difference is
                // how far the panel must shift. Axes the view cannot move on are zeroed, and z is
                // dropped.
                Vector3 viewV3 = panelTrans.InverseTransformPoint(target.position);
                Vector3 cntV3 = panelTrans.InverseTransformPoint(panelCenter);
                var offset = viewV3 - cntV3;
                if (!scrollView.canMoveHorizontally) offset.x = 0f;
                if (!scrollView.canMoveVertically) offset.y = 0f;
                offset.z = 0;
                // SpringPanel animates the panel toward its current local position minus that
                // offset, at strength 8, which brings the target to the center.
                SpringPanel.Begin(scrollView.panel.cachedGameObject, panelTrans.localPosition - offset, 8f);
            }
        }
    }
}
