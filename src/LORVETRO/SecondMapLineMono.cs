/*
 * Draws one route line between two map nodes on the second-map editor and lets the user edit that
 * route through an immediate-mode GUI panel. Start registers the line in uiSecondMap.allLine and
 * caches child textures, and OnDestroy unregisters it. MoveLineLoop stretches and rotates the line
 * between its two nodes. A mouse release opens the panel by setting isSelect, which OnGUI checks
 * on every GUI event. The panel's "路径录入" button saves the path texture's alpha and depth, and
 * RecoverSetting later puts them back.
 */
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
    public class SecondMapLineMono : SecondMapMono
    {
        /// <summary>
        /// Route data for this line; Start stores this GameObject in its Obj, and the panel edits
        /// its icoid and hide fields directly.
        /// </summary>
        public SecondMapLine secondMapLine = new SecondMapLine();

        public UITexture uItexture;

        public UITexture pathtexture;

        public UITexture bg;

        /// <summary>
        /// Screen-space mouse position taken on release; GUIPanel anchors the edit window to it.
        /// </summary>
        private Vector3 dragStartPos = Vector3.zero;

        private Vector3 dragEndPos = Vector3.zero;

        private Vector3 mpos = Vector3.zero;

        private Transform point;

        /// <summary>
        /// Edit window size in GUI pixels: 400 wide and 240 high, used for both placement and the
        /// GUILayout area.
        /// </summary>
        private static Vector2 windowSize = new Vector2(400f, 240F);

        private Transform selected;

        /// <summary>
        /// Path alpha and depth saved when path recording starts, so RecoverSetting can restore
        /// them.
        /// </summary>
        private float oldalpha = 0;

        private int oldDepth = 0;

        /// <summary>
        /// Last icon index applied to pathtexture; it starts at 0, so the texture only changes when
        /// the slider moves to a different index.
        /// </summary>
        private int oldico = 0;

        public void ChangeUIAlpha(float alpha)
        {
            Color color = uItexture.color;
            color.a = alpha;
            // Near-zero alpha disables the texture instead of drawing it invisibly, and in that
            // branch the color is not written back.
            if (alpha < 0.01f)
            {
                uItexture.enabled = false;
            }
            else
            {
                uItexture.enabled = true;
                uItexture.color = color;
            }
        }

        public void ChangePathAlpha(float alpha)
        {
            Color color = pathtexture.color;
            color.a = alpha;
            pathtexture.color = color;
        }

        private void OnDestroy()
        {
            uiSecondMap.allLine.Remove(this);
        }

        private void Start()
        {
            // Outside forbiddenAI mode the line texture starts hidden; in that mode the hover,
            // release and panel handlers also do nothing.
            if (!FTConfig.forbiddenAI)
            {
                base.transform.GetComponent<UITexture>().enabled = false;
            }
            id++;
            // Registration pairs with the removal in OnDestroy, so allLine, which ClearSelect
            // walks, only holds lines that still exist.
            uiSecondMap.allLine.Add(this);
            m_Root = NGUITools.FindInParents<UIRoot>(base.gameObject);
            selected = FTHelper.FindChildNode(base.gameObject, "selected");
            // This expects a "NodePoint" node under the great-grandparent, and "selected",
            // "realPath" and "bg" children under this object.
            point = FTHelper.FindChildNode(base.transform.parent.parent.parent.gameObject, "NodePoint");
            uItexture = base.transform.GetComponent<UITexture>();
            pathtexture = FTHelper.FindChildNode(base.gameObject, "realPath").GetComponent<UITexture>();
            bg = FTHelper.FindChildNode(base.gameObject, "bg").GetComponent<UITexture>();
            secondMapLine.Obj = base.transform.gameObject;
        }

        public static int showUILine = 0;

        public void HoverBtn()
        {
            if (FTConfig.forbiddenAI)
            {
                var ww = base.transform.GetComponent<UITexture>().width;
                // Sizes the highlight to the line's current width so it covers the whole stretched
                // line.
                selected.GetComponent<UITexture>().width = ww;
                selected.gameObject.SetActive(true);
            }
        }

        public void OverBtn()
        {
            if (FTConfig.forbiddenAI)
            {
                selected.gameObject.SetActive(false);
            }
        }

        public void OnPress()
        {
        }

        public void OnRelease()
        {
            if (FTConfig.forbiddenAI)
            {
                // A release is ignored while the map reports that something is already selected,
                // so only one edit panel opens at a time.
                if (uiSecondMap.HasSelected())
                {
                    return;
                }
                // The position is stored before the panel opens because GUIPanel reads mpos on
                // every later GUI event.
                mpos = Input.mousePosition;
                AllowShowPlane();
            }
        }

        private void OnDrag(Vector2 delta)
        {
        }

        public void MoveLineLoop()
        {
            // The line is laid out from its own node to its target node using their world
            // positions.
            MoveLine(base.transform, secondMapLine.selfNode.Obj.transform.position, secondMapLine.lineToNode.Obj.transform.position);
        }



        private void OnGUI()
        {
            if (isSelect)
            {
                GUIPanel();
            }
        }


        public void RecoverSetting()
        {
            // Undoes the alpha and depth overrides set by the path-recording button; if that
            // button was never pressed, alpha and depth become 0.
            ChangePathAlpha(oldalpha);
            pathtexture.depth = oldDepth;
        }

        private void GUIPanel()
        {
            float posX = mpos.x;
            float posY = mpos.y;
            float x = windowSize.x;
            float y = windowSize.y;
            Vector2 screenSize = FTHelper.GetScreenSize();
            // Input.mousePosition has its origin at the bottom left, while GUI rects have theirs
            // at the top left, so the y value is flipped in the Rect below. On a 1920×1080 screen
            // with the mouse at (1700, 100), 1700+400 exceeds 1920, so x becomes 1300; 100 is
            // below 240, so posY becomes 340 and the window spans GUI y 740–980 instead of running
            // off the bottom.
            if (mpos.x + windowSize.x > screenSize.x)
            {
                posX -= x;
            }
            if (mpos.y < windowSize.y)
            {
                posY += y;
            }
            GUILayout.BeginArea(new Rect(posX, screenSize.y - posY, windowSize.x, windowSize.y), buttonstyle);
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Label("编辑路线", labelstyle, new GUILayoutOption[0]);
            GUILayout.Space(160f);
            if (GUILayout.Button("x", buttonstyle, new GUILayoutOption[0]))
            {
                CloseGUI();
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(30f);
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Label("贴图" + secondMapLine.icoid, labelstyle, new GUILayoutOption[0]);
            // The slider returns a float from 0 to LineIcos.Length-1, and it is rounded so it can
            // be used as an index into LineIcos.
            secondMapLine.icoid = Mathf.RoundToInt(GUILayout.HorizontalSlider(secondMapLine.icoid, 0f, uiSecondMap.LineIcos.Length - 1, new GUILayoutOption[0]));
            if (oldico != secondMapLine.icoid)
            {
                pathtexture.enabled = true;
                pathtexture.mainTexture = uiSecondMap.LineIcos[secondMapLine.icoid];
                oldico = secondMapLine.icoid;
            }
            GUILayout.EndHorizontal();
            secondMapLine.hide = GUILayout.Toggle(secondMapLine.hide, "是否隐藏贴图", togglestyle, new GUILayoutOption[0]);
            if (GUILayout.Button("路径录入", buttonstyle, new GUILayoutOption[0]))
            {
                pathtexture.enabled = true;
                bg.enabled = true;
                bg.transform.rotation = Quaternion.identity;
                // The current alpha and depth are captured before being forced to 1 and 42, so
                // RecoverSetting can put them back after drawing.
                oldalpha = pathtexture.color.a;
                ChangePathAlpha(1f);
                oldDepth = pathtexture.depth;
                pathtexture.depth = 42;
                // The path texture's local transform is reset so the recorded path starts from an
                // unrotated, unscaled origin at the line's pivot.
                pathtexture.transform.localPosition = Vector3.zero;
                pathtexture.transform.localScale = Vector3.one;
                pathtexture.transform.localRotation = Quaternion.identity;
                // The map is centred on the path before drawing begins; the panel then closes so
                // it does not cover the drawing area.
                uiSecondMap.dragScrollView.MoveMapToCameraCenter(pathtexture.transform.position);
                uiSecondMap.BeginDraw(secondMapLine);
                CloseGUI();
                Debug.Log("路径录入");
            }
            GUILayout.Space(30f);
            if (GUILayout.Button("删除", buttonstyle, new GUILayoutOption[0]))
            {
                uiSecondMap.ClearLine(secondMapLine);
                CloseGUI();
            }
            GUILayout.EndArea();
        }

        public void ShowLinePoint(bool flag)
        {
            if (flag)
            {
                // Showing the points rebuilds them through the map from this line's own node,
                // while hiding them destroys every child of the "Points" node.
                uiSecondMap.ReLoadLine(secondMapLine.selfNode);
            }
            else
            {
                FTHelper.DestroyChildrenImmediate(FTHelper.FindChildNode(secondMapLine.Obj, "Points"));
            }
        }

        private void MoveLine(Transform obj, Vector3 start, Vector3 end)
        {
            obj.position = start;
            // Zeroing local z keeps the line in the UI plane after it is placed at the start
            // node's world position.
            obj.localPosition = new Vector3(obj.localPosition.x, obj.localPosition.y, 0f);
            // World distance is turned into texture pixels at 540 per unit, divided by the map
            // container's x scale, minus 20. For example, a distance of 0.5 at scale 1 gives
            // 0.5×540−20 = 250 pixels.
            float length = (end - start).magnitude * 540f * (1f / base.transform.parent.parent.localScale.x) - 20f;
            // SignedAngle measures from the line direction to the right axis, which is the
            // negative of the direction's own angle. Non-positive results are moved into (0, 360],
            // and the rotation uses −angle. A line going straight up gives −90, then 270, then a
            // rotation of −270, which is the same as +90.
            float angle = Vector2.SignedAngle(end - start, Vector2.right);
            angle = ((angle <= 0f) ? (360f + angle) : angle);
            obj.localRotation = Quaternion.Euler(0f, 0f, -angle);
            base.transform.GetComponent<UITexture>().width = (int)length;
            BoxCollider2D boxCollider = obj.GetComponent<BoxCollider2D>();
            boxCollider.enabled = true;
            // The collider is centred at half the length, so it spans local x from 0 to length
            // along the rotated line and matches the new width.
            boxCollider.offset = new Vector2(length / 2f, boxCollider.offset.y);
            boxCollider.size = new Vector2(length, boxCollider.size.y);
        }
    }
}
