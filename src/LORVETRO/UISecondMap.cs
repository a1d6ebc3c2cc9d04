/*
 * Builds and edits a node-based secondary map in an NGUI view. RefreshMap clears the content
 * object, picks a background by map type, then spawns node prefabs, then each node's mask prefabs,
 * then each line owned by its start node, and starts the arrival coroutine. Data objects keep
 * their spawned GameObject in Obj, and each spawned Mono points back to this view. In draw mode,
 * Update records a mouse stroke, thins it with DecrisePoint, maps it with ToNGUILocalPoint and
 * fits it between nodes with ToRightSpace, in that order. Player position and unlocks live in
 * sceneProxy.saveData, keyed by map type.
 */
using PureMVC.Patterns.Mediator;
using Stars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// One view both shows the map and edits it: nodes, masks and lines can be added, removed or
    /// redrawn at runtime, and the results are written back into mapConfig.
    /// </summary>
    public class UISecondMap : UIBase
    {
        /// <summary>
        /// 线条优化阈值
        /// </summary>
        [Header("线条优化阈值")]
        [Range(.001f, 2.0f)]
        public float youhuayuzhi = .08f;
        /// <summary>
        /// Spawned node components; HasSelected and HideOtherPlane read this list.
        /// </summary>
        public List<SecondMapNodeMono> allNode = new List<SecondMapNodeMono>();
        /// <summary>
        /// Spawned mask components; ShowOrHideMask and the selection helpers read this list.
        /// </summary>
        public List<SecondMapNodeMaskMono> allMask = new List<SecondMapNodeMaskMono>();
        /// <summary>
        /// Spawned line components; the style toggle, point display and selection helpers read this
        /// list.
        /// </summary>
        public List<SecondMapLineMono> allLine = new List<SecondMapLineMono>();
        /// <summary>
        /// Data for the map on screen; RefreshMap with no argument rebuilds from it, so it must be
        /// set before that call.
        /// </summary>
        public SecondMapConfig mapConfig;
        /// <summary>
        /// While true, Update captures mouse strokes as a new path for the line passed to
        /// BeginDraw.
        /// </summary>
        public bool DrawMode;
        /// <summary>
        /// Set false by BeginDraw. The first mouse release after that only arms it, and the stroke
        /// that ends on the next release is saved.
        /// </summary>
        public bool DrawModeClose;
        public UIDragScrollView2 dragScrollView;
        public Texture2D[] cloudMasks;
        public Texture2D[] NodeIcos;
        public Texture2D[] LineIcos;
        public Texture2D[] mapBgs;
        /// <summary>
        /// Duration in seconds of a straight player move.
        /// </summary>
        float playerMoveTime = 1.0f;
        /// <summary>
        /// 索引
        /// </summary>
        int index;
        /// <summary>
        /// Parent of node and line objects; RefreshMap destroys all its children, and masks go with
        /// them because they are children of nodes.
        /// </summary>
        GameObject content;
        Transform playerIcon;
        Vector2 scrollV2;
        /// <summary>
        /// Camera that draw-mode strokes are projected through; RefreshMap enables it only under
        /// FTConfig.forbiddenAI.
        /// </summary>
        Camera lineCamera;         
        /// <summary>
        /// Line data being redrawn, set by BeginDraw and written on release.
        /// </summary>
        SecondMapLine line;
        GameObject clone;
        /// <summary>
        /// LineRenderer of the stroke in progress, created on mouse down.
        /// </summary>
        LineRenderer uiLine;
        /// <summary>
        /// Point-marker transforms made by ToNGUILocalPoint; ToRightSpace moves them in place, so
        /// it must run after.
        /// </summary>
        List<Transform> lt;
        GameObject tf;
        /// <summary>
        /// Finds the child objects and creates the mediator. If the first argument is a
        /// SecondMapConfig, the map is built right away.
        /// </summary>
        public override void Init(params object[] data)
        {
            lineCamera = FTHelper.FindChildNodeComponent<Camera>(this.gameObject, "LineCamera");
            dragScrollView = FTHelper.FindChildNodeComponent<UIDragScrollView2>(gameObject, "box/collider");
            playerIcon = FTHelper.FindChildNode(gameObject, "PlayerIco").transform;
            content = FTHelper.FindChildNode(gameObject, "content").gameObject;
            CurMediator = new UISecondMapMediator(UISecondMapMediator.NAME, this);
            base.Init(data);            
            useAlpha = false;
            if(data.Length != 0)
            {
                RefreshMap((SecondMapConfig)data[0]);
            }
        }

        protected override void Show()
        {
            base.Show();
            // Fades the screen colour out through the FlipService singleton once the view is
            // shown.
            Stars.SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorOut(true);
        }

        /// <summary>
        /// 根据配置刷新地图
        /// </summary>
        public void RefreshMap(SecondMapConfig data = null)
        {
            if (data != null)
            {
                mapConfig = data;               
            }
            FTHelper.DestroyChildrenImmediate(content.transform);
            // Records in OpenData that this map type has been opened.
            sceneProxy.OpenData.OpenMapSecond(mapConfig.mapType);
            Texture2D tex = null;
            // Types not listed leave tex null, which clears the map texture.
            switch (mapConfig.mapType)
            {
                case ESecondMapType.陆珊瑚:
                    tex = mapBgs[0];
                    break;
                case ESecondMapType.红杉林:
                    tex = mapBgs[1];
                    break;
                case ESecondMapType.沼泽:
                    tex = mapBgs[2];
                    break;
                default:
                    break;
            }
            FTHelper.FindChildNodeComponent<UITexture>(gameObject, "map").mainTexture = tex;
            // Under FTConfig.forbiddenAI, the zoom range widens and the line camera used for
            // drawing turns on. PlayerArrive also skips unlocking in this case.
            if (FTConfig.forbiddenAI)
            {
                UIDragScrollView2.minsize = 0.4f;
                UIDragScrollView2.maxsize = 1.2f;
                lineCamera.gameObject.SetActive(true);
            }
            // Nodes come first because masks parent to node objects and lines read both ends'
            // positions.
            foreach (var tmp in mapConfig.all)
            {
                NewNode(tmp.pos.V3, tmp);
            }
            foreach (var mapNode in mapConfig.all)
            {
                foreach (var nodeMask in mapNode.masks)
                {
                    NewMask(mapNode, nodeMask);
                }
            }
            foreach (var mapNode in mapConfig.all)
            {
                foreach (var mapLine in mapNode.lines)
                {
                    // A line sits in the lists of both its end nodes, so building it only from its
                    // selfNode creates each one once.
                    if (mapLine.selfNode == mapNode)
                    {
                        ReSaveLine(mapLine);
                    }
                }
            }
            // The coroutine sets the icon position before its first yield, so the centring call on
            // the next line already sees the current node's position.
            StartCoroutine(PlayerArrive());
            dragScrollView.DelayMoveMapCenterForce(playerIcon.position);
        }

        /// <summary>
        /// Puts the icon on the saved current node, waits 0.3 s, then unlocks the visuals of that
        /// node, its Father and each next node. If there is no current node, it does nothing.
        /// </summary>
        IEnumerator PlayerArrive()
        {
            SecondMapNode node = this.GetCurrentNode();
            if (node != null)
            {
                playerIcon.localPosition = node.pos.V3;
                yield return new WaitForSeconds(0.3f);
                if(!FTConfig.forbiddenAI)
                {
                    node.Obj.GetComponent<SecondMapNodeMono>().UnLock();
                    if (node.Father != null)
                    {
                        node.Father.Obj.GetComponent<SecondMapNodeMono>().UnLock();
                    }
                    foreach (var item in node.next)
                    {
                        item.Obj.GetComponent<SecondMapNodeMono>().UnLock();
                    }
                } 
            }
        }

        #region 节点开启和获取当前节点
        /// <summary>
        /// All three helpers delegate to save data for the current mapConfig.mapType.
        /// </summary>
        public SecondMapNode GetCurrentNode()
        {
            return sceneProxy.saveData.GetSecondMapCurrentNode(mapConfig.mapType);
        }

        public bool CheckNodeLock(int nodeId)
        {
            return sceneProxy.saveData.CheckSecondMapNodeLock(mapConfig.mapType, nodeId);
        }

        public void UnlockNode(int nodeId)
        {
            sceneProxy.saveData.UnlockSecondMapNode(mapConfig.mapType, nodeId);
        }
        #endregion

        #region 画线
        /// <summary>
        /// Arms stroke capture for _line; the path is written when a later release finalises it.
        /// </summary>
        public void BeginDraw(SecondMapLine _line)
        {
            DrawMode = true;
            DrawModeClose = false;
            line = _line;
        }
        /// <summary>
        /// Under DrawMode, mouse down spawns a stroke object, each held frame adds one point, and
        /// the release sequence finalises it. Point density therefore rises with frame rate.
        /// </summary>
        public void Update()
        {
            //鼠标点位获取
            if (DrawMode)
            {
                //鼠标按下
                if (Input.GetMouseButtonDown(0))
                {
                    clone = ResourceMgr.GetGameObject(@"Prefabs\SecondMap\line.prefab");
                    uiLine = clone.GetComponent<LineRenderer>();
                    index = 0;
                }
                //按住不放不断鼠标点位
                if (Input.GetMouseButton(0))
                {
                    // index equals the point count, so the new point goes in the last slot.
                    index += 1;
                    uiLine.positionCount = index;
                    // A fixed depth of 15 in front of lineCamera turns the 2D mouse position into
                    // a world point.
                    uiLine.SetPosition(index - 1, lineCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15f)));
                }
                //松开鼠标按键
                if (Input.GetMouseButtonUp(0))
                {
                    if (DrawModeClose)
                    {
                        DrawModeClose = false;
                        DrawMode = false;
                        Debug.LogError("优化前：" + uiLine.positionCount);
                        // roadPoss is first sized for the raw stroke; after ToNGUILocalPoint it is
                        // replaced by an array of exactly roadPosNum entries.
                        line.roadPoss = new SVector3[uiLine.positionCount];
                        Vector3[] vector3s = new Vector3[uiLine.positionCount];
                        uiLine.GetPositions(vector3s);
                        for (int i = 0; i < uiLine.positionCount; i++)
                        {
                            line.roadPoss[i] = new SVector3(vector3s[i]);
                        }
                        line.roadPosNum = uiLine.positionCount;
                        // Drops points closer than youhuayuzhi to the previously kept point,
                        // returning a compacted array and new count.
                        DecrisePoint(ref vector3s, ref line.roadPosNum);
                        for (int i = 0; i < line.roadPosNum; i++)
                        {
                            line.roadPoss[i] = new SVector3(vector3s[i]);
                        }

                        uiLine.positionCount = line.roadPosNum;
                        // The renderer now shows only the thinned points.
                        uiLine.SetPositions(vector3s);
                        for (int i = 0; i < uiLine.positionCount; i++)
                        {
                            line.roadPoss[i] = new SVector3(vector3s[i]);
                        }
                        Debug.LogError("优化后：" + uiLine.positionCount);
                        // Converts the points to local positions under the line object, then
                        // scales and rotates them so the path runs from selfNode to lineToNode.
                        ToNGUILocalPoint(ref line.roadPoss, line.roadPosNum, line);
                        ToRightSpace(line);
                        // Once the path is stored, the line visuals are restored, the bg texture
                        // is hidden and the temporary stroke object is destroyed.
                        line.Obj.GetComponent<SecondMapLineMono>().RecoverSetting();
                        FTHelper.FindChildNode(line.Obj, "bg").GetComponent<UITexture>().enabled = false;
                        Destroy(uiLine.gameObject);
                    }
                    // Also runs after a save; BeginDraw resets it for the next drawing.
                    DrawModeClose = true;
                }
            }
        }

        /// <summary>
        /// The static showUILine cycles 0 and 1. At 0 the path texture shows (path alpha 1, UI
        /// alpha 0); at 1 the UI line shows. Example: set=1 shows the UI line and leaves 2, so the
        /// next plain call wraps to 0.
        /// </summary>
        public void SwitchLineStyle(int set = -1)
        {
            if (set != -1)
            {
                SecondMapLineMono.showUILine = set;
            }
            if (SecondMapLineMono.showUILine >= 2)
            {
                SecondMapLineMono.showUILine = 0;
            }
            float a = 0;
            float b = 0;
            if (SecondMapLineMono.showUILine == 0)
            {
                a = 0;
                b = 1;
            }
            if (SecondMapLineMono.showUILine == 1)
            {
                a = 1;
                b = 0;
            }
            foreach (var item in allLine)
            {
                item.ChangeUIAlpha(a);
                item.ChangePathAlpha(b);

            }
            // Incrementing after applying makes each plain call switch to the other style.
            SecondMapLineMono.showUILine++;
        }
        #endregion

        #region 浓度开关
        /// <summary>
        /// The static showMask cycles 0, 1, 2, giving mask alpha 0, .35 and 1; it increments after
        /// applying and wraps at 3.
        /// </summary>
        public void ShowOrHideMask()
        {
            if (SecondMapNodeMaskMono.showMask >= 3)
            {
                SecondMapNodeMaskMono.showMask = 0;
            }
            float a = 0f;
            //100
            if (SecondMapNodeMaskMono.showMask == 0)
            {
                a = 0f;
            }
            //30
            if (SecondMapNodeMaskMono.showMask == 1)
            {
                a = .35f;
            }
            //0 
            if (SecondMapNodeMaskMono.showMask == 2)
            {
                a = 1f;
            }
            foreach (var item in allMask)
            {
                item.ShowAlways(a);
            }
            SecondMapNodeMaskMono.showMask++;
        }
        #endregion


        #region 线段上下点位显示隐藏
        /// <summary>
        /// Shows or hides the point markers of every registered line.
        /// </summary>
        public void DisplayLinePoint(bool flag)
        {
            foreach (var item in allLine)
            {
                item.ShowLinePoint(flag);
            }
        }
        #endregion

        #region 是否处于在某个物体被选中的状态
        /// <summary>
        /// True when any registered node, line or mask has isSelect set. Unity's bool conversion
        /// treats a missing or destroyed component as false.
        /// </summary>
        public bool HasSelected()
        {
            SecondMapNodeMono node = allNode.Where(o => o.isSelect).FirstOrDefault();
            SecondMapLineMono line = allLine.Where(o => o.isSelect).FirstOrDefault();
            SecondMapNodeMaskMono mask = allMask.Where(o => o.isSelect).FirstOrDefault();
            bool result = false;
            if (node || line || mask)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region 将除自己以外的物体状态弹上去
        /// <summary>
        /// Clears isSelect on every registered node, line and mask, so HasSelected returns false
        /// afterwards.
        /// </summary>
        public void HideOtherPlane()
        {
            foreach (var item in this.allNode)
            {
                item.isSelect = false;
            }
            foreach (var item in this.allLine)
            {
                item.isSelect = false;
            }
            foreach (var item in this.allMask)
            {
                item.isSelect = false;
            }
        }
        #endregion 

        #region 玩家移动
        /// <summary>
        /// Moving to a neighbour (in from.next, or from.Father) follows the drawn path when it has
        /// points. Any other target moves in a straight line. The saved current node changes at
        /// once, before the animation finishes.
        /// </summary>
        public void MovePlayer(SecondMapNode to, bool dir, float delay = 0f)
        {
            var from = GetCurrentNode();
            if (from != null && (from.next.Contains(to) || from.Father == to))
            {
                SecondMapLine secondMapLine;
                // With dir true, the path used is the line in to.lines that ends at to, walked
                // forward. Otherwise it is the line in from.lines that ends at from, walked
                // backwards.
                if (dir)
                {
                    secondMapLine = to.lines.Where(o => o.lineToNode == to).FirstOrDefault();
                }
                else
                {
                    secondMapLine = from.lines.Where(o => o.lineToNode == from).FirstOrDefault();
                }
                if (secondMapLine.roadPosNum == 0)
                {
                    StartCoroutine(IEMovePlayerStraight(to.Obj.transform.localPosition, delay));
                }
                else
                {
                    StartCoroutine(IEMovePlayer(secondMapLine, dir, delay));
                }
            }
            else
            {
                //直接移动
                StartCoroutine(IEMovePlayerStraight(to.Obj.transform.localPosition, delay));
            }
            sceneProxy.saveData.SetSecondMapCurrentNodeByNode(mapConfig.mapType, to.id);
        }

        /// <summary>
        /// Walks the stored points over about one second no matter how long the path is; without
        /// dir it uses a reversed copy.
        /// </summary>
        IEnumerator IEMovePlayer(SecondMapLine _line, bool dir, float delay)
        {
            SVector3[] temp = new SVector3[_line.roadPosNum];
            if (!dir)
            {
                for (int j = 0; j < temp.Length; j++)
                {
                    temp[j] = _line.roadPoss[_line.roadPosNum - 1 - j];
                }
            }
            if (dir)
            {
                temp = _line.roadPoss;
            }
            yield return new WaitForSeconds(delay);
            double max = 1;
            double i = 0;
            // i is elapsed seconds from 0 to 1, mapped to a point index. Example: roadPosNum 40 at
            // i=0.5 gives index 20.
            while (i <= max)
            {
                int index = (int)(i * _line.roadPosNum / max);
                if (index > _line.roadPosNum)
                {
                    index = _line.roadPosNum;
                }

                // The icon keeps its own z, so only x and y come from the path.
                temp[index].z = playerIcon.position.z;
                playerIcon.localPosition = temp[index].V3;
                yield return new WaitForSeconds(Time.deltaTime);
                i += Time.deltaTime;
            }
        }

        /// <summary>
        /// Moves the icon straight to node s's position, after delay seconds.
        /// </summary>
        public void MovePlayerStraight(SecondMapNode s, float delay = 0f)
        {
            StartCoroutine(IEMovePlayerStraight(s.Obj.transform.localPosition, delay));
        }
        /// <summary>
        /// Each frame lerps from the current position with t = i/max, so the icon covers a growing
        /// share of the remaining distance and eases to a stop. Example: at i = max/2 it moves half
        /// of what is left.
        /// </summary>
        IEnumerator IEMovePlayerStraight(Vector3 target, float delay)
        {
            yield return new WaitForSeconds(delay);
            float max = playerMoveTime;
            float i = 0;
            while (i <= max)
            {
                playerIcon.localPosition = Vector3.Lerp(playerIcon.localPosition, target, i / max);
                yield return new WaitForSeconds(Time.deltaTime);
                i += Time.deltaTime;
            }
        }
        #region 静态物件对象的添加
        /// <summary>
        /// Given mask data, the prefab goes to the saved local position. Without it, the prefab's
        /// own mask data is used: placed on the node, given a random cloud icon and added to
        /// smn.masks. Both paths then set Father and apply scale and texture.
        /// </summary>
        public Transform NewMask(SecondMapNode smn, SecondMapNodeMask mask = null)
        {
            GameObject go = ResourceMgr.GetGameObject(@"Prefabs\SecondMap\SecondMapNode-Mask.prefab", smn.Obj.transform);
            var smnm = go.GetComponent<SecondMapNodeMaskMono>();
            smnm.uiSecondMap = this;
            SecondMapNodeMask maskNode = null;
            if (mask != null)
            {
                maskNode = mask;
                maskNode.Obj = go;
                go.transform.localPosition = maskNode.pos.V3;
                smnm.secondMapNodeMask = maskNode;
            }
            else
            {
                maskNode = smnm.secondMapNodeMask;
                go.transform.position = smn.Obj.transform.position;
                maskNode.pos = new SVector3(go.transform.localPosition);
                if ((go.transform.position - smn.Obj.transform.position).x > 0)
                {
                    maskNode.direction = SVector3.right;
                }
                else
                {
                    maskNode.direction = SVector3.left;
                }
                maskNode.Obj = go;
                maskNode.scale = SVector3.one;
                maskNode.icoid = UnityEngine.Random.Range(0, cloudMasks.Length);
                smn.masks.Add(maskNode);
            }
            maskNode.Father = smn;
            Component img = FTHelper.FindChildNode(maskNode.Obj, "cloud");
            img.transform.localScale = maskNode.scale.V3;
            img.GetComponent<UITexture>().mainTexture = cloudMasks[maskNode.icoid];
            return go.transform;
        }
        /// <summary>
        /// Spawns a node under content. With no data, it adds a new node to mapConfig.all and gives
        /// it the smallest id from 1 up that no entry holds. Example: ids 1, 2, 4 give 3.
        /// </summary>
        public Transform NewNode(Vector3 pos, SecondMapNode node = null)
        {
            SecondMapNode nodeTemp = null;
            if (node != null)
            {
                nodeTemp = node;
            }
            else
            {
                nodeTemp = new SecondMapNode();
                mapConfig.all.Add(nodeTemp);
                int add = 0;
                do
                {
                    add++;
                }
                while (mapConfig.all.Where(o => o.id == add).Count() != 0);
                nodeTemp.id = add;
            }

            GameObject go = ResourceMgr.GetGameObject(@"Prefabs\SecondMap\SecondMapNode.prefab", content.transform);
            go.transform.localPosition = pos;
            var smnm = go.GetComponent<SecondMapNodeMono>();
            smnm.uiSecondMap = this;
            smnm.secondMapNode = nodeTemp;
            nodeTemp.Obj = go;
            nodeTemp.pos = new SVector3(pos);
            // icoid -1 keeps the prefab's default icon.
            if (nodeTemp.icoid != -1)
            {
                FTHelper.FindChildNode(go, "nodeIco").GetComponent<UITexture>().mainTexture = NodeIcos[nodeTemp.icoid];
            }

            return go.transform;
        }
        /// <summary>
        /// Unlinks the mask from its father node's list and destroys its object.
        /// </summary>
        public void DeleteMask(SecondMapNodeMask t)
        {
            t.Father.masks.Remove(t);
            Destroy(t.Obj);
        }
        /// <summary>
        /// Removes the node from its father's next list, clears all its lines, then drops it from
        /// the config and destroys its object.
        /// </summary>
        public void DeleteNode(SecondMapNode t)
        {
            if (t.Father != null)
            {
                t.Father.next.Remove(t);
            }
            if (t.lines != null || t.lines.Count != 0)
            {
                // Iterates backwards because ClearLine removes entries from t.lines during the
                // loop.
                for (int i = t.lines.Count - 1; i >= 0; i--)
                {
                    ClearLine(t.lines[i]);
                }
            }
            mapConfig.all.Remove(t);
            Destroy(t.Obj);
        }

        /// <summary>
        /// Spawns a line object at pos. When icoid is set, the saved icon and realPath transform
        /// are applied.
        /// </summary>
        public Transform NewLine(Vector3 pos, Vector3 to, SecondMapLine line = null)
        {
            SecondMapLine tl;
            if (line != null)
            {
                tl = line;
            }
            else
            {
                tl = new SecondMapLine();
            }
            GameObject go = ResourceMgr.GetGameObject(@"Prefabs\SecondMap\SecondMapLine.prefab", content.transform);
            go.transform.localPosition = pos;
            var smnm = go.GetComponent<SecondMapLineMono>();
            smnm.uiSecondMap = this;
            smnm.secondMapLine = tl;
            if (tl.icoid != -1)
            {
                var transTemp = FTHelper.FindChildNode(go, "realPath");
                transTemp.GetComponent<UITexture>().mainTexture = LineIcos[tl.icoid];
                transTemp.localRotation = Quaternion.Euler(tl.rotation.V3);
                transTemp.localScale = tl.scale.V3;
                transTemp.localPosition = tl.pos.V3;
            }
            tl.Obj = go;
            return go.transform;
        }

        /// <summary>
        /// 清除一条线
        /// </summary>
        /// <param name="_secondMapLine"></param>
        public void ClearLine(SecondMapLine _secondMapLine)
        {
            //销毁显示
            _secondMapLine.selfNode.lines.Remove(_secondMapLine);
            // The line leaves both end nodes' lists, and the link from selfNode to lineToNode goes
            // too, so the graph and the visuals stay in step.
            _secondMapLine.lineToNode.lines.Remove(_secondMapLine);
            _secondMapLine.selfNode.next.Remove(_secondMapLine.lineToNode);
            Destroy(_secondMapLine.Obj);
        }
        /// <summary>
        /// 重新加载线
        /// </summary>
        /// <param name="node"></param>
        public void ReLoadLine(SecondMapNode node)
        {
            // Only lines that start at this node rebuild their point markers.
            foreach (var item in node.lines)
            {
                if (item.selfNode == node)
                {
                    ReLoadLineOnNgui(item.roadPoss, item.roadPosNum, item);
                }
            }
        }
        /// <summary>
        /// Hidden lines are skipped. Otherwise this spawns the object, applies the saved realPath
        /// transform, enables its texture and collider, and stretches it between the two nodes'
        /// world positions.
        /// </summary>
        public void ReSaveLine(SecondMapLine line)
        {
            if (line.hide)
                return;
            var tf0 = NewLine(line.selfNode.pos.V3, line.lineToNode.pos.V3, line);
            var temp = tf0.GetComponent<SecondMapLineMono>().secondMapLine;
            temp.Obj = tf0.gameObject;
            var tf1 = FTHelper.FindChildNode(tf0.gameObject, "realPath");
            tf1.localRotation = Quaternion.Euler(temp.rotation.V3);
            tf1.localPosition = temp.pos.V3;
            tf1.localScale = temp.scale.V3;
            tf1.GetComponent<UITexture>().enabled = true;
            tf0.GetComponent<BoxCollider2D>().enabled = true;
            MoveLine(tf0, temp.selfNode.Obj.transform.position, temp.lineToNode.Obj.transform.position);
        }
        private void ReLoadLineOnNgui(SVector3[] v3s, int num, SecondMapLine _line)
        {
            //刷新界面
            Transform t = FTHelper.FindChildNode(_line.Obj, "Points");
            // Old markers are removed so they don't pile up on reload.
            if (t.childCount > 0)
            {
                FTHelper.DestroyChildrenImmediate(t);
            }
            AssetBundleInfo ast = ResourceMgr.LoadSync(@"Prefabs\SecondMap\LinePoint.prefab"); ;
            for (int i = 0; i < num; i++)
            {
                GameObject point = ast.Instantiate();
                // Parenting to content first places the marker in content space, where roadPoss is
                // stored. SetParent keeps world position when it moves the marker under Points.
                point.transform.SetParent(content.transform);
                point.transform.localScale = Vector3.one;
                point.transform.localPosition = v3s[i].V3;
                point.transform.SetParent(t);
            }
        }
        /// <summary>
        /// Puts the line's pivot at start and rotates it toward end. It sets texture width and
        /// collider length to d = distance × 540 ÷ grandparent x-scale − 20. Example: distance 1,
        /// scale 1 gives 520.
        /// </summary>
        public void MoveLine(Transform obj, Vector3 start, Vector3 end)
        {
            obj.position = start;
            obj.localPosition = new Vector3(obj.localPosition.x, obj.localPosition.y, 0);
            var d = (end - start).magnitude * 540 * (1 / obj.parent.parent.localScale.x) - 20;
            _ = end - start;
            // SignedAngle to the right axis, shifted into (0, 360] and negated, equals the
            // direction's own angle. Example: straight up gives −90, then 270, then −270, which is
            // 90°.
            float angle = Vector2.SignedAngle(end - start, Vector2.right);
            angle = angle <= 0 ? 360 + angle : angle;
            obj.localRotation = Quaternion.Euler(0, 0, -angle);
            obj.GetComponent<UITexture>().width = (int)d;
            var bc = obj.GetComponent<BoxCollider2D>();
            // Offsetting by d/2 makes the collider run from the pivot at start toward end.
            bc.offset = new Vector2(d / 2, bc.offset.y);
            bc.size = new Vector2(d, bc.size.y);
        }
        /// <summary>
        /// Fits the drawn path between the two nodes. p0 runs from first to last point, p1 from
        /// selfNode to lineToNode, and scale = |p1|/|p0|. Example: a stroke chord of 200 with nodes
        /// 400 apart gives scale 2.
        /// </summary>
        private void ToRightSpace(SecondMapLine _line)
        {
            //将点位进行搬运
            Transform t = FTHelper.FindChildNode(_line.Obj, "Points");
            Vector3 p0 = line.roadPoss[line.roadPosNum - 1].V3 - line.roadPoss[0].V3;
            Vector3 p1 = line.lineToNode.pos.V3 - line.selfNode.pos.V3;
            Quaternion rotateTemp = Quaternion.FromToRotation(p0, p1);
            float angle = Vector3.SignedAngle(p0, p1, Vector3.right);
            angle = angle <= 0 ? 360 + angle : angle;
            float scale = p1.magnitude / p0.magnitude;
            // Applied right to left, the points are moved so the first one is at the origin,
            // scaled in x and y, have the line object's own rotation undone, and are then rotated
            // from p0's direction to p1's.
            Matrix4x4 move = Matrix4x4.Translate(-line.roadPoss[0].V3);
            move = Matrix4x4.Scale(new Vector3(scale, scale, 1)) * move;
            Matrix4x4 rotate = Matrix4x4.Rotate(rotateTemp);

            //剔除 图集本身的旋转量
            Matrix4x4 tuji = Matrix4x4.Rotate(line.Obj.transform.localRotation);
            Matrix4x4 uiCanReverse = rotate * tuji.inverse;
            move = uiCanReverse * move;

            //计算纹理的旋转
            Vector4 outVector4 = uiCanReverse * (Vector4)Vector3.right;
            var rotateUI = Quaternion.FromToRotation(Vector3.right, outVector4);

            int pointIndex = 0;
            foreach (var item in lt)
            {
                Vector4 pTemp = new Vector4(item.localPosition.x, item.localPosition.y, item.localPosition.z, 1);
                pTemp = move * pTemp;
                item.localPosition = pTemp;
            }
            // Each point is read in content space, through temporary reparenting, so the stored
            // roadPoss matches what ReLoadLineOnNgui expects.
            foreach (var item in lt)
            {
                item.SetParent(content.transform);
                line.roadPoss[pointIndex++] = new SVector3(item.localPosition);
                item.SetParent(t);
            }
            var uiLine = FTHelper.FindChildNode(_line.Obj, "realPath");
            Vector4 uipTemp = new Vector4(uiLine.localPosition.x, uiLine.localPosition.y, uiLine.localPosition.z, 1);
            uipTemp = move * uipTemp;
            uiLine.localPosition = uipTemp;
            uiLine.localScale = new Vector3(scale, scale, 1);
            uiLine.localRotation = rotateUI;
            // The stored pos, scale and rotation are what NewLine and ReSaveLine reapply later.
            _line.pos = new SVector3(uiLine.localPosition);
            _line.scale = new SVector3(uiLine.localScale);
            _line.rotation = new SVector3(uiLine.localRotation.eulerAngles);
        }
        /// <summary>
        /// Sends each stroke point through lineCamera to screen coordinates, then through the NGUI
        /// camera back to the world at z 0. It spawns a marker under the line object there and
        /// records the local position. v3s is replaced with an array of exactly num entries.
        /// </summary>
        private void ToNGUILocalPoint(ref SVector3[] v3s, int num, SecondMapLine _line)
        {
            //刷新界面
            Transform t = FTHelper.FindChildNode(_line.Obj, "Points");
            if (t.childCount > 0)
            {
                FTHelper.DestroyChildrenImmediate(t);
            }
            SVector3[] ttmp = new SVector3[num];
            AssetBundleInfo ast = ResourceMgr.LoadSync(@"Prefabs\SecondMap\LinePoint.prefab");
            lt = new List<Transform>();
            for (int i = 0; i < num; i++)
            {
                Vector3 pp = lineCamera.WorldToScreenPoint(v3s[i].V3);

                pp = UICamera.mainCamera.ScreenToWorldPoint(pp);
                pp.z = 0;
                GameObject point = ast.Instantiate();
                point.transform.SetParent(_line.Obj.transform);
                point.transform.localScale = Vector3.one;
                point.transform.position = pp;
                ttmp[i] = new SVector3(point.transform.localPosition);
                lt.Add(point.transform);
            }
            v3s = ttmp;
        }
        /// <summary>
        /// Greedy thinning: begin is the last kept point, and each later point closer than
        /// youhuayuzhi to it is marked Vector3.zero and dropped. Example at threshold .08 with x =
        /// 0, .05, .1, .2: .05 is dropped and 3 points remain.
        /// </summary>
        private void DecrisePoint(ref Vector3[] v3s, ref int num)
        {
            // Strokes of fewer than three points stay as they are.
            if (num < 3)
            {
                return;
            }
            int index = num;
            int next = 1;
            int begin = 0;
            while (begin < num && next < num)
            {
                if ((v3s[begin] - v3s[next]).magnitude < youhuayuzhi)
                {
                    v3s[next] = Vector3.zero;
                    index--;
                    next++;
                }
                else
                {
                    begin = next++;
                }
            }
            int indexTemp = 0;
            Vector3[] ttmp = new Vector3[index];
            for (int i = 0; i < num; i++)
            {
                // Vector3.zero is the removal marker, so compaction keeps only the other points,
                // in order.
                if (v3s[i] != Vector3.zero)
                {
                    ttmp[indexTemp++] = v3s[i];
                }
            }
            v3s = ttmp;
            num = index;
        }
        #endregion
        #endregion
    }
}
