/*
 * Represents a map node and keeps its SecondMapNode data in step with the scene object,
 * registering it in uiSecondMap.allNode. When FTConfig.forbiddenAI is set, the node works as an
 * editor: dragging moves it and its lines, and OnGUI edits its fields. Line2Next starts a line
 * that Update makes follow the cursor. The next click then either rejects the target or links both
 * nodes through SaveLine, with the shared static isLine flag swallowing the release of that click.
 * Otherwise, OnRelease runs BeClick once at a time: it moves the player, waits, and may play
 * triggerMovie. UnLock fades the node's masks and unlocks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace LORVETRO
{
    //二级地图据点
    public class SecondMapNodeMono : SecondMapMono
    {
        //据点数据
        public SecondMapNode secondMapNode = new SecondMapNode();


        //开发用
        //壳
        private Transform point;

        /// <summary> 选中面板的显示 </summary>
        private Transform selected;

        /// <summary>
        /// Start overwrites this with the UITexture of the "nodeIco" child.
        /// </summary>
        public UITexture nodetexture;

        private Vector3 dragStartPos = Vector3.zero;
        private Vector3 dragEndPos = Vector3.zero;

        private Vector3 mpos = Vector3.zero;
        private bool ishover = false;

        private static Vector2 windowSize = new Vector2(400, 450);

        /// <summary>
        /// Static, so shared by every node. It is set while a line is drawn or has just been
        /// linked, and OnRelease clears it and returns without opening a panel.
        /// </summary>
        private static bool isLine = false;

        private int oldico;



        Transform line;
        /// <summary>
        /// Stops OnRelease from starting a second BeClick while one is still running. BeClick
        /// clears it when it ends.
        /// </summary>
        private bool clickFlag = false;

        private void OnDestroy()
        {
            uiSecondMap.allNode.Remove(this);
        }


        void Start()
        {
            if (FTConfig.forbiddenAI)
            {
                transform.GetComponent<UITexture>().enabled = true;
            }



            // Increments the inherited id field.
            id += 1;
            //添加
            uiSecondMap.allNode.Add(this);

            m_Root = NGUITools.FindInParents<UIRoot>(gameObject);

            selected = FTHelper.FindChildNode(transform.gameObject, "selected");

            point = FTHelper.FindChildNode(transform.parent.parent.parent.gameObject, "NodePoint");

            nodetexture = FTHelper.FindChildNode(base.gameObject, "nodeIco").GetComponent<UITexture>();
            secondMapNode.Obj = transform.gameObject;


            //转到最里层 强制修改层级
            Vector3 pos = transform.localPosition;
            pos.z = -.1f;
            transform.localPosition = pos;
        }




        void Update()
        {
            if (ishover && !isSelect)
            {
                mpos = Input.mousePosition;
            }

            // Hover tracking runs before this gate, so it still works when Enable is false.
            if (!Enable) { return; }
            // While drawing, the free end of the line follows the cursor in world space.
            if (onDraw)
            {
                Vector3 v = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                uiSecondMap.MoveLine(line, transform.position, v);

                // The first click ends drawing. Every rejection destroys the line and clears
                // isLine: no hit, the node itself, a link that already exists, or a link the other
                // way.
                if (Input.GetMouseButtonDown(0))
                {
                    onDraw = false;
                    Transform objtran = Ray();
                    if (objtran == null)
                    {
                        GameObject.Destroy(line.gameObject);
                        isLine = false;
                        Debug.LogError("未指定对象");
                        return;
                    }
                    if (objtran == transform)
                    {
                        GameObject.Destroy(line.gameObject);
                        isLine = false;
                        Debug.LogError("对象不能是自己");
                        return;
                    }
                    //连接
                    if (secondMapNode.next.Contains(objtran.GetComponent<SecondMapNodeMono>().secondMapNode))
                    {
                        GameObject.Destroy(line.gameObject);
                        isLine = false;
                        Debug.LogError("对象已存在");
                        return;
                    }

                    // Rejecting the reverse link means two nodes never list each other in next.
                    if (objtran.GetComponent<SecondMapNodeMono>().secondMapNode.next.Contains(secondMapNode))
                    {
                        GameObject.Destroy(line.gameObject);
                        isLine = false;
                        Debug.LogError("与对象不能构建相反的关系");
                        return;
                    }
                    SaveLine(secondMapNode, line, objtran);

                    // Snaps the line's end to the target node once the link is saved.
                    v = objtran.position;
                    uiSecondMap.MoveLine(line, transform.position, v);

                    CloseGUI();
                    // The release of this same click reaches OnRelease, which consumes this flag
                    // instead of opening a panel.
                    isLine = true;
                }
            }
        }



        public void UnLock()
        {
            // Centers the camera first. The masks and the unlock happen only when CheckNodeLock is
            // true, and each mask fades after a 1 s delay.
            uiSecondMap.dragScrollView.MoveMapToCameraCenter(secondMapNode);

            if (uiSecondMap.CheckNodeLock(secondMapNode.id))
            {
                foreach (var item in secondMapNode.masks)
                {
                    item.Obj.GetComponent<SecondMapNodeMaskMono>().Dissipation(1);
                }

                uiSecondMap.UnlockNode(secondMapNode.id);
            }
        }



        /// <summary> 保存路线数据 </summary>
        /// <param name="node"> 起始据点 </param>
        /// <param name="lineObj"> 对象 </param>
        /// <param name="linetoObj"> 终点对象 </param>
        public void SaveLine(SecondMapNode node, Transform lineObj, Transform linetoObj)
        {
            //记录端点据点
            lineObj.GetComponent<BoxCollider2D>().enabled = true;
            // Only the start node gains the target in next, but both nodes record the line. The
            // target's Father is overwritten, so with several incoming links the last one saved
            // wins. The line starts at the start node's position, with unit scale.
            SecondMapNode linetoNode = linetoObj.GetComponent<SecondMapNodeMono>().secondMapNode;
            SecondMapLine newline = lineObj.GetComponent<SecondMapLineMono>().secondMapLine;
            newline.selfNode = node;
            newline.lineToNode = linetoNode;
            node.next.Add(linetoNode);
            node.lines.Add(newline);
            linetoNode.lines.Add(newline);
            linetoNode.Father = node;//这个加入会很乱
            newline.Obj = lineObj.gameObject;
            newline.pos = newline.selfNode.pos;
            newline.scale = SVector3.one;
        }

        /// <summary>
        ///射线检测目标
        /// </summary>
        private Transform Ray()
        {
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
        /// <summary>
        /// Not gated on forbiddenAI, so the "selected" child is hidden in both modes.
        /// </summary>
        public void OverBtn()
        {

            ishover = false;
            selected.gameObject.SetActive(false);
        }
        public void OnPress()
        {
        }

        /// <summary>
        /// In editing mode, a release first consumes a pending isLine and then defers to any
        /// existing selection. Outside editing mode, it runs BeClick, guarded by clickFlag.
        /// </summary>
        public void OnRelease()
        {
            if (FTConfig.forbiddenAI)
            {
                if (isLine)
                {
                    isLine = false;
                    return;
                }

                if (uiSecondMap.HasSelected())
                {
                    return;
                }

                AllowShowPlane();
            }
            else
            {
                if (!clickFlag)
                {
                    clickFlag = true;
                    StartCoroutine(BeClick());
                }
            }
        }
        #region DRAG


        /// <summary>
        /// Ignored while another item is selected.
        /// </summary>
        void OnDragStart()
        {
            if (FTConfig.forbiddenAI)
            {
                if (uiSecondMap.HasSelected())
                {
                    return;
                }

                if (!enabled) { return; }
                onDrag = true;
                dragStartPos = Input.mousePosition;
            }
        }

        void OnDrag(Vector2 delta)
        {
            if (FTConfig.forbiddenAI)
            {
                if (uiSecondMap.HasSelected())
                {
                    return;
                }

                if (!Enable)
                {
                    return;
                }
                // Each line is refreshed before this node's position changes.
                MoveAllLine();

                if (m_Root)
                {

                    // Divides by the grandparent's x scale so the node tracks the cursor when
                    // zoomed. For example, delta (8,0), adjustment 1 and scale 0.5 move the node
                    // 16 units.
                    transform.localPosition
                        += (Vector3)delta * m_Root.pixelSizeAdjustment * (1 / transform.parent.parent.localScale.x);
                }
            }
        }

        void OnDragEnd()
        {
            if (FTConfig.forbiddenAI)
            {
                if (uiSecondMap.HasSelected())
                {
                    return;
                }

                if (!Enable) { return; }


                onDrag = false;
                dragEndPos = Input.mousePosition;
                ChangePos();


                CloseGUI();
            }
        }

        /// <summary>
        /// Skips null entries. Every other entry's Obj must carry a SecondMapLineMono.
        /// </summary>
        void MoveAllLine()
        {
            for (int i = 0; i < secondMapNode.lines.Count; i++)
            {
                if (secondMapNode.lines[i] != null)
                {
                    secondMapNode.lines[i].Obj.transform.GetComponent<SecondMapLineMono>().MoveLineLoop();
                }
            }
        }

        /// <summary>
        /// Copies the dragged position into the node data so that it is kept.
        /// </summary>
        void ChangePos()
        {
            secondMapNode.pos
                = new SVector3(transform.localPosition);
        }


        void DropRelease(GameObject surface)
        {
            if (surface)
            {
                transform.parent = surface.transform;
            }
            // Local position is reset even when no surface is given.
            transform.localPosition = new Vector3(0, 0, 0);

        }
        #endregion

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


            // Same edge flipping as the mask panel, but with a height of 450. For example, mpos.y
            // 200 is less than 450, so the top edge moves up by 450.
            if (mpos.x + windowSize.x > Screen.width)
            {
                x = x - w;
            }
            if (mpos.y < windowSize.y)
            {
                y = y + h;
            }
            GUILayout.BeginArea(new Rect(x, Screen.height - y, windowSize.x, windowSize.y), buttonstyle);
            GUILayout.Space(10);



            GUILayout.BeginHorizontal();
            GUILayout.Label("场景ID", labelstyle, GUILayout.Width(80));
            // Text fields write straight into the node data on every panel draw.
            secondMapNode.mapIdStr = GUILayout.TextField(secondMapNode.mapIdStr, textField);
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
            GUILayout.Label("名称", labelstyle, GUILayout.Width(80));
            secondMapNode.name = GUILayout.TextField(secondMapNode.name, textField);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("贴图" + secondMapNode.icoid.ToString(), labelstyle, GUILayout.Width(80));

            // Rounded to an index from 0 to NodeIcos.Length - 1, and the texture is swapped only
            // when it changes.
            secondMapNode.icoid = Mathf.RoundToInt(GUILayout.HorizontalSlider(secondMapNode.icoid, 0, uiSecondMap.NodeIcos.Length - 1));

            if (oldico != secondMapNode.icoid)
            {
                nodetexture.mainTexture = uiSecondMap.NodeIcos[secondMapNode.icoid];
                oldico = secondMapNode.icoid;
            }
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            GUILayout.Label("条件", labelstyle, GUILayout.Width(60));
            secondMapNode.unLockCondition = GUILayout.TextField(secondMapNode.unLockCondition, textField);
            GUILayout.Space(10);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            GUILayout.Label("演出", labelstyle, GUILayout.Width(60));
            secondMapNode.triggerMovie = GUILayout.TextArea(secondMapNode.triggerMovie, textField, GUILayout.Height(60));
            GUILayout.Space(10);
            GUILayout.EndHorizontal();



            if (GUILayout.Button("下一关", buttonstyle))
            {
                Line2Next();
            }


            if (GUILayout.Button("设置为默认起始点", buttonstyle))
            {
                // Also moves the player onto this node, passing 0 as the third argument.
                uiSecondMap.mapConfig.SetStartNode(secondMapNode);
                uiSecondMap.MovePlayerStraight(secondMapNode, 0f);
            }
            if (GUILayout.Button("解锁", buttonstyle))
            {
                // Starts BeClick directly, without the clickFlag guard that OnRelease uses.
                StartCoroutine(BeClick());
            }


            if (GUILayout.Button("增加遮罩", buttonstyle))
            {
                // Adds a mask to this node, passing null as the second argument.
                uiSecondMap.NewMask(secondMapNode, null);
            }
            if (GUILayout.Button("删除", buttonstyle))
            {
                uiSecondMap.DeleteNode(secondMapNode);
            }


            GUILayout.Space(10);
            if (GUILayout.Button("关闭X", buttonstyle))
            {
                CloseGUI();
            }
            GUILayout.EndArea();


        }


        /// <summary>
        /// Runs only when CheckNodeLock is false. If the current node is in this node's next,
        /// MovePlayer gets false, and true otherwise. The wait is 2 s when the two nodes are linked
        /// in either direction, and 1 s otherwise.
        /// </summary>
        private IEnumerator BeClick()
        {
            //看能不能跳
            if (!uiSecondMap.CheckNodeLock(secondMapNode.id))
            {//如果起点在当前点的影响范围
                // GetCurrentNode must return a node, or the Contains call below throws.
                SecondMapNode cur = uiSecondMap.GetCurrentNode();
                bool isnext = secondMapNode.next.Contains(cur);
                bool ispre = cur.next.Contains(secondMapNode);

                //移动到点上
                if (isnext)
                {
                    uiSecondMap.MovePlayer(secondMapNode, false, 0.2f);
                }

                else
                {
                    uiSecondMap.MovePlayer(secondMapNode, true, 0.2f);
                }
                float time = 1;
                if (isnext || ispre)
                {
                    time = 2;
                }

                yield return new WaitForSeconds(time);

                //没有条件
                if (secondMapNode.unLockCondition == "")
                {
                    Debug.Log("大地图直接播放演出");
                    if (secondMapNode.triggerMovie != "")
                    {
                        if (secondMapNode.triggerMovie.Contains("一次"))
                        {
                            GameFacade.GetEventMgr().PlayMovie(secondMapNode.triggerMovie);

                            secondMapNode.triggerMovie = secondMapNode.triggerMovie.Replace("一次", "循环");
                        }
                        else
                        {
                            GameFacade.GetEventMgr().PlayMovie(secondMapNode.triggerMovie);
                        }
                    }
                }

                else if (CheckCondition())
                {
                    Debug.Log("大地图播放条件演出");
                    GameFacade.GetEventMgr().PlayMovie(secondMapNode.triggerMovie);
                }
            }
            else
            {
                Debug.LogError("节点未解锁");
            }
            // Reached on both branches, once the wait and any movie call have finished.
            clickFlag = false;
        }
        private void GUIhover()
        {

            GUI.BeginGroup(new Rect(mpos.x - 180, Screen.height - mpos.y - 60, 300, 300));


            GUILayout.Label("后续关卡数 : " + secondMapNode.next.Count, buttonstyle);

            GUILayout.Label("路线数 : " + secondMapNode.lines.Count, buttonstyle);

            GUILayout.Label("遮罩数 : " + secondMapNode.masks.Count, buttonstyle);

            GUI.EndGroup();
        }

        //以当前关卡开始新建路线to某关卡
        private void Line2Next()
        {
            CloseGUI();
            line = uiSecondMap.NewLine(transform.localPosition, Vector3.zero, null);
            onDraw = true;
            isLine = true;
        }

        public bool CheckCondition()
        {
            // int.Parse throws if the condition is not an integer.
            int need = int.Parse(secondMapNode.unLockCondition);
            // The comparison is strict: with need 5, an attribute of 6 passes and 5 fails.
            if (uiSecondMap.sceneProxy.GetStyleAttribute(EAttributeType.感知) > need)
            {
                return true;

            }



            return false;
        }


    }
}
