/*
 * Drives a pannable, zoomable map from NGUI drag and scroll events on this transform, and copies
 * this transform's position and scale onto a "map" node under the grandparent every frame. Drags
 * are ignored while uiSecondMap has a selection, while it is in draw mode, or while a centering
 * animation runs. Near the screen bounds, a drag passes per-edge limit flags and damping factors
 * to the scroll view. Scrolling zooms about the cursor, and GetLimitPos then clamps the result;
 * the centering methods also move only through GetLimitPos. Awake must run first, because later
 * callbacks read the cached rect and map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIDragScrollView2 : UIDragScrollView
    {
        public UISecondMap uiSecondMap;

        /// <summary>
        /// Used in OnDrag as fixeddamping / (distance * dampingfactor + fixeddamping), so an edge
        /// exactly on the bound gives 1, and with the defaults a distance of 5 gives 5 / 10 = 0.5.
        /// </summary>
        public float dampingfactor = 1;//1
        public float fixeddamping = 5;//5
        
 
        private RectTransform rect;
        private Transform map;
        
        /// <summary>
        /// Static, so these zoom bounds are shared by every instance; OnScroll only accepts a new t
        /// strictly above minsize or at most maxsize.
        /// </summary>
        public static float minsize = 0.5f;
        public static float maxsize = 0.8f;
        
        /// <summary>
        /// Current zoom, applied as a uniform local scale in Awake and OnScroll.
        /// </summary>
        private float t= 0.6f;
        
        private bool enable = true;
        /// <summary>
        /// Reads false during DelayMoveMapCenter or uiSecondMap draw mode, regardless of the stored
        /// flag.
        /// </summary>
        private bool Enable
        {
            get
            {
                return enable && !uiSecondMap.DrawMode;
            }
            set { enable = value; }
        }

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
            map = FTHelper.FindChildNode(transform.parent.parent.gameObject, "map");
            
            transform.localScale= Vector3.one*t;
        }

        void Update()
        {
            // The map only follows this transform; all movement and clamping happen on this
            // object.
            map.position = transform.position;
            map.localScale = transform.localScale;
        }

        void OnDrag(Vector2 delta)
        {
            if (uiSecondMap.HasSelected())
            {
                return;
            }
            if (!Enable)
            {
                return;
            }
            if (scrollView && NGUITools.GetActive(this))
            {
                Vector3 OriPos = transform.position + Vector3.right * 50; //解决锚点引擎总移动问题
                float rectWidth = rect.rect.width * transform.localScale.x;
                float rectHight = rect.rect.height * transform.localScale.y;
                // Edge positions come from the world position scaled by 540, which puts them in
                // the same units as the rect size and the 1920 by 1080 bounds.
                float leftX = OriPos.x * 540 - rectWidth/2;
                float rightX = OriPos.x * 540 + rectWidth/2;
                float maxY = OriPos.y * 540 + rectHight/2;
                float minY = OriPos.y * 540 - rectHight/2;

                float minGapToScreenX = rectWidth - 1920;
                float minGapToScreenY = rectHight - 1080;

                var mF = Vector4.one;
                var OnLimit = Vector4.zero;

                // The thresholds simplify to -960, 960, -540 and 540, so each test asks whether
                // that edge has come inside the frame. Example: leftX = -955 gives a distance of 5
                // and mF.x = 0.5.
                if (leftX > (-rectWidth + minGapToScreenX) / 2)
                {
                    var dampingL = (leftX - (minGapToScreenX-rectWidth) / 2);
                    dampingL = Mathf.Abs(dampingL);
                    mF.x = fixeddamping / (dampingL * dampingfactor + fixeddamping);
                    OnLimit.x = 1;
                }

                if (rightX < (rectWidth - minGapToScreenX) / 2)
                {
                    var dampingL = rightX - (rectWidth - minGapToScreenX)/ 2;
                    dampingL = Mathf.Abs(dampingL);
                    mF.y = fixeddamping / (dampingL * dampingfactor + fixeddamping);
                    OnLimit.y = 1;
                }

                if (minY > (-rectHight + minGapToScreenY) / 2)
                {
                    var dampingL = (minY - (-rectHight + minGapToScreenY)/ 2);
                    dampingL = Mathf.Abs(dampingL);
                    mF.z = fixeddamping / (dampingL * dampingfactor + fixeddamping);
                    OnLimit.z = 1;
                }

                if (maxY < (rectHight - minGapToScreenY) / 2)
                {
                    var dampingL = (maxY - (rectHight - minGapToScreenY) / 2);
                    dampingL = Mathf.Abs(dampingL);
                    mF.w = fixeddamping / (dampingL * dampingfactor + fixeddamping);
                    OnLimit.w = 1;
                }

                // Sides not near a bound keep limit 0 and factor 1.
                scrollView.Drag(true, OnLimit, mF);
            }
        }

         void OnScroll(float delta)
        {
            if (!Enable)
            {
                return;
            }

            // Example: with t = 0.6, delta 0.1 gives 0.649, which is accepted. A delta of 0 never
            // passes either test.
            var tmp= t + delta*0.49f;
            if ((delta<0 && tmp>minsize) || (delta>0 && tmp<=maxsize))
            {
                t = tmp;
                
                // Child 0 is placed under the cursor, then the object is rescaled. The distance
                // the child drifts is added back to the position, so the point under the cursor
                // stays put.
                Vector3 posScreen = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                transform.GetChild(0).position = posScreen;
                transform.localScale= Vector3.one*t;
                Vector3 offset = posScreen - transform.GetChild(0).position;
                Vector3 newPos = transform.position + offset;
                // Clamping runs after the scale change, so it uses the new size.
                transform.position= GetLimitPos(newPos);
            }
        }

        /// <summary>
        /// Clamps a position so each edge stays on or beyond the frame. Example: a width of 2400
        /// gives minGapToScreenX = 480, so x is capped at 240 / 540 - 50 ≈ -49.56.
        /// </summary>
        public Vector3 GetLimitPos(Vector3 newPos)
        {
                Vector3 OriPos = newPos + Vector3.right * 50;
                float rectWidth = rect.rect.width * transform.localScale.x;
                float rectHight = rect.rect.height * transform.localScale.y;
                float leftX = OriPos.x * 540 - rectWidth/2;
                float rightX = OriPos.x * 540 + rectWidth/2;
                float maxY = OriPos.y * 540 + rectHight/2;
                float minY = OriPos.y * 540 - rectHight/2;

                float minGapToScreenX = rectWidth - 1920;
                float minGapToScreenY = rectHight - 1080;

                Vector3 myPos = newPos;

                if (leftX > (-rectWidth + minGapToScreenX) / 2)
                {
                    myPos.x = minGapToScreenX/2 / 540 - 50;
                }

                // When the map is narrower than the frame, both tests can hold, and this later
                // assignment wins.
                if (rightX < (rectWidth - minGapToScreenX) / 2)
                {
                    myPos.x = -minGapToScreenX/2 / 540 - 50;
                }

                if (minY > (-rectHight + minGapToScreenY) / 2)
                {
                    myPos.y = minGapToScreenY/2 / 540;
                }

                if (maxY  < (rectHight - minGapToScreenY) / 2)
                {
                    myPos.y = -minGapToScreenY/2 / 540;
                }
                
                return myPos;
        }
        
        /// <summary>
        /// Does the same shift as DelayMoveMapCenter, but at once and without disabling input.
        /// </summary>
        public void DelayMoveMapCenterForce(Vector3 transPos)
        {
            Vector3 screenPointToWorldPointPos =
                UICamera.mainCamera.ScreenToWorldPoint(new Vector2(Screen.width/2, Screen.height/2));
            // Adding the world-space screen center and subtracting the target moves the map so
            // that the target lands at the screen center.
            var offset = transform.position + screenPointToWorldPointPos - transPos;
            transform.position = GetLimitPos(new Vector3(offset.x, offset.y, -0.001f));
        }

        IEnumerator DelayMoveMapCenter(Vector3 transPos)
        {
            // Blocks drag and scroll input until the animation ends.
            Enable = false;

            Vector3 screenPointToWorldPointPos =
                UICamera.mainCamera.ScreenToWorldPoint(new Vector2(Screen.width/2, Screen.height/2));
            var offset = transform.position + screenPointToWorldPointPos - transPos;
            var maxTime = 0.5f;
            for (float i = 0; i <= maxTime; i += Time.deltaTime)
            {
                // Each step lerps from the current position, so the motion eases out over about
                // half a second.
                var newPos = Vector3.Lerp(transform.position, offset, i / maxTime);
                transform.position = GetLimitPos(new Vector3(newPos.x, newPos.y, -0.001f));
                yield return new WaitForSeconds(Time.deltaTime);
            }

            Enable = true;
        }

        public void MoveMapToCameraCenter(SecondMapNode toNode)
        {
            StartCoroutine(DelayMoveMapCenter(toNode.Obj.transform.position));
        }

        public void MoveMapToCameraCenter(Vector3 point)
        {
            StartCoroutine(DelayMoveMapCenter(point));
        }
    }
}
