/*
 * Draws a cloud mask over a map node and fades it away when its node is unlocked. Start registers
 * the mask in uiSecondMap.allMask, and OnDestroy removes it. Start also picks the cloud's starting
 * alpha from FTConfig.forbiddenAI and the owning node's lock state. Dissipation runs a coroutine
 * that drifts and fades the cloud. When FTConfig.forbiddenAI is set, the hover, release and drag
 * handlers let the mask be moved, and OnGUI draws a panel that edits its texture index and scale.
 * Edits are written back into secondMapNodeMask, and mpos, ishover and isSelect link Update, the
 * handlers and OnGUI.
 */
using System.Collections;
using UnityEngine;
using System;

namespace LORVETRO
{
    //二级地图遗迹v
    public class SecondMapNodeMaskMono : SecondMapMono
    {
        //遮罩数据
        public SecondMapNodeMask secondMapNodeMask = new SecondMapNodeMask();


        /// <summary>
        /// Only values above zero are used as the fade duration. Zero or negative values, including
        /// the default -1, fall back to a random duration between the two bounds below.
        /// </summary>
        [Header("固定消散时间 (负数关闭)")]
        [Range(-1f, 20f)]
        public float dissipationTimeFix = -1f;

        /// <summary>
        /// Lower bound, in seconds, for the random fade duration used when dissipationTimeFix is
        /// not positive.
        /// </summary>
        [Header("随机消散时间min")]
        [Range(.1f, 5f)]
        public float dissipationTimeRangeMin = .8f;

        [Header("随机消散时间max")]
        [Range(.1f, 5f)]
        public float dissipationTimeRangeMax = 1.6f;

        /// <summary>
        /// Bounds for a multiplier chosen once per dissipation. It scales the per-frame offset
        /// applied along secondMapNodeMask.direction.
        /// </summary>
        [Header("随机消散速度系数min")]
        [Range(.1f, 1f)]
        public float dissipationSpeedRangeMin = .1f;

        [Header("随机消散速度系数max")]
        [Range(1f, 5f)]
        public float dissipationSpeedRangeMax = 2f;

        /// <summary>
        /// Upper bound of an extra random wait added after the caller's delay. This staggers masks
        /// that were started with the same delay.
        /// </summary>
        [Header("延迟随机消散时间0~?")]
        [Range(.1f, 3f)]
        public float dissipationDelayTimeMax = .18f;


        //壳
        private Transform point;

        /// <summary>
        /// The "cloud" child is found in Start. ShowAlways, IEDissipation and GUIPanel all
        /// dereference it, so they need Start to have run first.
        /// </summary>
        private Transform cloudObj;
        private UITexture cloudTexture;


        /// <summary>
        /// Chosen again on every run of IEDissipation.
        /// </summary>
        private float dissipationTime;
        private float dissipationSpeedRange;

        /// <summary> 选中面板的显示 </summary>
        private Transform selected;

        private Vector3 dragStartPos = Vector3.zero;
        private Vector3 dragEndPos = Vector3.zero;

        /// <summary>
        /// Screen position, with a bottom-left origin, where the panels are drawn. Update refreshes
        /// it only while hovering and not selected, so an open panel stays where it opened.
        /// </summary>
        private Vector3 mpos = Vector3.zero;
        private bool ishover = false;

        private static Vector2 windowSize = new Vector2(400, 300);

        public static int showMask = 1;

        /// <summary>
        /// Last applied slider values, so the texture and scale are reassigned only when a slider
        /// moves. oldico starts at 0, so an icoid of 0 never triggers a texture change.
        /// </summary>
        private float oldsize;
        private int oldico;




        /// <summary>
        /// Keeps the shared list free of masks that have been destroyed.
        /// </summary>
        private void OnDestroy()
        {
            uiSecondMap.allMask.Remove(this);
        }



        void Start()
        {

            if (FTConfig.forbiddenAI)
            {
                FTHelper.FindChildNode(transform.gameObject, "visio").GetComponent<UITexture>().enabled = true;
            }

            id += 1;
            //添加
            uiSecondMap.allMask.Add(this);

            m_Root = NGUITools.FindInParents<UIRoot>(gameObject);

            selected = FTHelper.FindChildNode(transform.gameObject, "selected");

            // Needs at least three ancestors above this object.
            point = FTHelper.FindChildNode(transform.parent.parent.parent.gameObject, "NodePoint");

            secondMapNodeMask.Obj = transform.gameObject;


            //转到最里层 强制修改层级
            Vector3 pos = transform.localPosition;
            pos.z = -.1f;
            transform.localPosition = pos;

            cloudObj = FTHelper.FindChildNode(transform.gameObject, "cloud");
            cloudTexture = cloudObj.GetComponent<UITexture>();
            Color col = cloudTexture.color;
            // Alpha is 0.5 when forbiddenAI is set, 1 when CheckNodeLock returns true for the
            // owning node's id, and 0 otherwise.
            if (FTConfig.forbiddenAI)
            { col.a = .5f; }
            else if (uiSecondMap.CheckNodeLock(secondMapNodeMask.Father.id))
            {
                col.a = 1f;
            }
            else
            {
                col.a = 0f;
            }
            cloudObj.GetComponent<UITexture>().color = col;
        }

        /// <summary>
        /// Sets the cloud's alpha and moves it back to the origin, undoing any drift left by
        /// IEDissipation.
        /// </summary>
        public void ShowAlways(float alpha)
        {
            Color col = cloudTexture.color;
            col.a = alpha;
            cloudObj.GetComponent<UITexture>().color = col;
            cloudTexture.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Each call starts its own coroutine. Overlapping calls therefore both move and fade the
        /// same cloud.
        /// </summary>
        public void Dissipation(float delay)
        {
            StartCoroutine(IEDissipation(delay));
        }


        //解锁时触发
        private IEnumerator IEDissipation(float delay)
        {
            // Total wait is the delay plus a random value from 0 to dissipationDelayTimeMax. For
            // example, UnLock passes 1, and with the default 0.18 the fade starts after 1 to 1.18
            // s.
            yield return new WaitForSeconds(delay);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, (float)dissipationDelayTimeMax));

            if (dissipationTimeFix > 0)
            {
                dissipationTime = dissipationTimeFix;
            }
            else
            {
                dissipationTime = UnityEngine.Random.Range((float)dissipationTimeRangeMin, (float)dissipationTimeRangeMax);
            }




            dissipationSpeedRange = UnityEngine.Random.Range(dissipationSpeedRangeMin, dissipationSpeedRangeMax);

            // f accumulates real frame time. Alpha is 1 - f/dissipationTime, so with a 1.2 s
            // duration, f = 0.6 gives alpha 0.5.
            for (float f = 0; f < dissipationTime; f += Time.deltaTime)
            {
                // The offset is added once per frame, scaled by the speed coefficient.
                cloudObj.localPosition += secondMapNodeMask.direction.V3 * dissipationSpeedRange;
                Color col = cloudTexture.color;
                col.a = 1 - f / dissipationTime;
                cloudObj.GetComponent<UITexture>().color = col;
                // Yielding 0 resumes on the next frame.
                yield return 0;
            }
        }

        void Update()
        {
            if (ishover && !isSelect)
            {
                mpos = Input.mousePosition;
            }
        }
        /// <summary>
        ///射线检测目标
        /// </summary>
        private Transform Ray()
        {
            // Returns the parent of the collider hit within 2000 units, but only on the frame
            // mouse button 0 goes down. It also clears onDraw on that frame. It returns null
            // otherwise.
            UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

            if (Input.GetMouseButtonDown(0))
            {
                onDraw = false;
                RaycastHit hit;
                if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 2000))
                {
                    return hit.collider.transform.parent;
                }
            }
            return null;
        }



        /// <summary>
        /// Acts only when forbiddenAI is set. It shows the "selected" child and records the cursor,
        /// unless the mask is already selected.
        /// </summary>
        public void HoverBtn()
        {
            if (FTConfig.forbiddenAI)
            {
                if (!isSelect)
                {
                    mpos = Input.mousePosition;
                }

                selected.gameObject.SetActive(true);
                ishover = true;
            }
        }
        public void OverBtn()
        {
            if (FTConfig.forbiddenAI)
            {
                ishover = false;
                selected.gameObject.SetActive(false);
            }
        }
        public void OnPress()
        {



        }

        /// <summary>
        /// Opens the edit panel through AllowShowPlane, unless HasSelected reports that something
        /// is already selected.
        /// </summary>
        public void OnRelease()
        {
            if (FTConfig.forbiddenAI)
            {
                if (uiSecondMap.HasSelected())
                {
                    return;
                }

                AllowShowPlane();
            }
        }
        #region DRAG



        void OnDragStart()
        {
            if (FTConfig.forbiddenAI)
            {
                if (!enabled) { return; }
                onDrag = true;
                dragStartPos = Input.mousePosition;
            }
        }

        /// <summary>
        /// Converts the screen delta into local units. It divides by the x scale of the third
        /// ancestor, so the mask keeps up with the cursor at any zoom. For example, delta (10,0),
        /// adjustment 1 and scale 2 move the mask 5 units.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            if (FTConfig.forbiddenAI)
            {
                if (m_Root)
                {

                    transform.localPosition
                        += (Vector3)delta * m_Root.pixelSizeAdjustment * (1 / transform.parent.parent.parent.localScale.x);
                }
            }
        }


        /// <summary>
        /// Stores the final position in the data and closes the panel, provided Enable is true.
        /// </summary>
        void OnDragEnd()
        {
            if (!Enable) { return; }


            onDrag = false;
            dragEndPos = Input.mousePosition;
            ChangePos();


            CloseGUI();
        }



        /// <summary>
        /// Without this step, a drag would move only the object and not the saved mask data.
        /// </summary>
        void ChangePos()
        {
            secondMapNodeMask.pos
                = new SVector3(transform.localPosition);
        }



        /// <summary>
        /// Reparents the mask only when a surface is given, but resets its local position in either
        /// case.
        /// </summary>
        void DropRelease(GameObject surface)
        {
            if (surface)
            {
                transform.parent = surface.transform;
            }
            transform.localPosition = new Vector3(0, 0, 0);

        }

        #endregion

        /// <summary>
        /// The hover tooltip is suppressed while any item is selected, so it never overlaps an open
        /// panel.
        /// </summary>
        void OnGUI()
        {
            if (isSelect)
            {
                GUIPanel();
            }
            else
            {
                if (ishover)
                {
                    if (!uiSecondMap.HasSelected())
                        GUIhover();
                }
            }
        }

        void GUIPanel()
        {



            float x = mpos.x;
            float y = mpos.y;
            float w = windowSize.x;
            float h = windowSize.y;


            // Flips the window to the left of the cursor if it would pass the right edge. For
            // example, x 1700 on a 1920-wide screen gives 2100 > 1920, so x becomes 1300.
            if (mpos.x + windowSize.x > Screen.width)
            {
                x = x - w;
            }
            // mpos.y counts up from the bottom. Within 300 pixels of the bottom, the window is
            // moved up by its height so it ends at the cursor instead of running off screen.
            if (mpos.y < windowSize.y)
            {
                y = y + h;
            }


            // Screen.height - y converts the bottom-origin mouse y into the top-origin coordinate
            // that IMGUI uses.
            GUILayout.BeginArea(new Rect(x, Screen.height - y, windowSize.x, windowSize.y), buttonstyle);
            GUILayout.BeginHorizontal();
            GUILayout.Label("编辑遮罩 " + secondMapNodeMask.id, labelstyle);
            GUILayout.Space(140);
            if (GUILayout.Button("x", buttonstyle))
            {
                CloseGUI();
            }
            GUILayout.EndHorizontal();


            GUILayout.Space(30);
            GUILayout.BeginHorizontal();
            GUILayout.Label("贴图" + secondMapNodeMask.icoid.ToString(), labelstyle, GUILayout.Width(80));

            // The float slider is rounded to an index from 0 to cloudMasks.Length - 1.
            secondMapNodeMask.icoid = Mathf.RoundToInt(GUILayout.HorizontalSlider(secondMapNodeMask.icoid, 0, uiSecondMap.cloudMasks.Length - 1));

            if (oldico != secondMapNodeMask.icoid)
            {
                cloudTexture.mainTexture = uiSecondMap.cloudMasks[secondMapNodeMask.icoid];
                oldico = secondMapNodeMask.icoid;
            }
            GUILayout.EndHorizontal();

            // Only the x component is read, and the value is written back as a uniform scale.
            float f = secondMapNodeMask.scale.x;
            GUILayout.BeginHorizontal();

            GUILayout.Label("尺寸", labelstyle);
            GUILayout.Label(f.ToString(), labelstyle);
            GUILayout.EndHorizontal();

            f = GUILayout.HorizontalSlider(f, .1f, 5f);

            if (oldsize != f)
            {
                // Scales the cloud child, not the mask root, so the collider and the "selected"
                // marker keep their size.
                cloudObj.localScale = Vector3.one * f;
                oldsize = f;
            }


            // Rewritten on every panel draw, even when the slider has not moved.
            secondMapNodeMask.scale
      = new SVector3(f);




            GUILayout.Space(30);
            if (GUILayout.Button("删除", buttonstyle))
            {
                uiSecondMap.DeleteMask(secondMapNodeMask);
            }


            GUILayout.EndArea();
        }

        void GUIhover()
        {

            // The group's top-left corner is 150 pixels left of and 60 pixels above the cursor.
            GUI.BeginGroup(new Rect(mpos.x - 150, Screen.height - mpos.y - 60, 300, 300));

            GUILayout.Label("遮罩信息", buttonstyle);
            GUILayout.Label("编号：" + secondMapNodeMask.id, buttonstyle);

            GUILayout.Label("所属关卡 : " + secondMapNodeMask.Father.id, buttonstyle);


            GUI.EndGroup();
        }


    }
}
