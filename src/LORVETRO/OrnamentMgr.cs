/*
 * Tracks two ornament combinations shared by the hero and the ShiLing and drives their visuals.
 * RefreshOrnament checks the ornament ids each side holds. It switches the 形影 effect on or off and
 * fetches or hides the star-chain line. Each frame Update calls HandleChain while openChain is
 * set, which rebuilds the curved chain between both characters, feeds its shader and collider, and
 * toggles the attack look from forbiddenChain. The public static flags are shared state any code
 * can read or change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO {
    public class OrnamentMgr : SubMgr {
        //形影效果
        public static EOrnamentCombination ornamentCombination = EOrnamentCombination.None;
        public static bool xingYingEffect = false;
        //******************星链*****************//
        public static bool openChain = false;     //是否开启星链
        public static bool forbiddenChain = false; //是否禁用星链攻击
        public static bool chainAttacking = false; //星链攻击中
        LineRenderer chainLine;
        ChainAttack chainAttack;
        /// <summary>
        /// Rebuilt every frame by HandleChain and then copied into the line renderer.
        /// </summary>
        List<Vector3> _linePosList;
        /// <summary>
        /// Holds MAX per-point offsets added onto the straight line; AddPos indexes it, so
        /// InitOffsets must have filled it first.
        /// </summary>
        List<Vector3> _linePosListSave;
        Material material;
        const int MAX = 20;
        /// <summary>
        /// Per-point scale for the offsets, largest at the middle of the chain and zero at its
        /// start.
        /// </summary>
        float[] ss = new float[MAX];

        override public void Start() {
            InitOffsets();
        }

        override public void Update() {
            Hero hero = PlayerService.Instance.Hero;
            if (hero == null)
                return;
            ShiLing shiLing = PlayerService.Instance.ShiLing;
            if (shiLing == null)
                return;
            //星链
            if (openChain)
                HandleChain(hero, shiLing);
        }

        public void RefreshOrnament() {
            Hero hero = PlayerService.Instance.Hero;
            ShiLing shiLing = PlayerService.Instance.ShiLing;
            if (hero == null || shiLing == null)
                return;
            //形影
            if ((hero.info.ornament.CheckContain(47) && shiLing.info.ornament.CheckContain(46)) || (shiLing.info.ornament.CheckContain(47) && hero.info.ornament.CheckContain(46))) {
                if (ornamentCombination != EOrnamentCombination.形影) {
                    ornamentCombination = EOrnamentCombination.形影;
                    SetXingYing(true);
                    Debug.Log("开启形影");
                }
            } else if (ornamentCombination == EOrnamentCombination.形影) {
                ornamentCombination = EOrnamentCombination.None;
                SetXingYing(false);
                Debug.Log("解除形影");
            }
            //星链
            bool isHeroChain = hero.info.ornament.CheckContain(154);      //主角有星链
            bool isHSChain = shiLing.info.ornament.CheckContain(154);   //世灵有星链
            if (isHeroChain || isHSChain) {     //满足开启条件
                if (!openChain) {   //还未开启，进行实例化
                    // chainLine is null on the first opening and after DestroyChain, so the cached
                    // object is fetched again and its attack look is reset to off.
                    if (chainLine == null) {
                        GameObject go = GoCacheService.Instance.ChainsLine;
                        go.SetActive(true);
                        chainLine = go.FindChildNodeComponent<LineRenderer>("line");
                        chainLine.sortingOrder = hero.roleSortingOrder;
                        chainAttack = chainLine.gameObject.FindChildNodeComponent<ChainAttack>("collider");
                        ChangeChainShader(false);
                        chainAttacking = false;
                    }
                    Player player = shiLing;
                    //世灵有星链时，以英雄的位置来计算
                    if (isHSChain) {
                        player = hero;
                    }
                    chainAttack.Init(player);
                    openChain = true;
                    Debug.Log("开启星链");
                }
            }
            else if (openChain) {
                DestroyChain();
                openChain = false;
                Debug.Log("关闭星链");
            }
        }

        /// <summary>
        /// 开启形影的表现
        /// </summary>
        /// <param name="flag"></param>
        public void SetXingYing(bool flag) {
            Hero hero = PlayerService.Instance.Hero;
            ShiLing shiLing = PlayerService.Instance.ShiLing;
            if (hero == null || shiLing == null)
                return;
            xingYingEffect = flag;
            GameObject xyHero = hero.xingYingPoint;
            GameObject xyShiLing = shiLing.xingYingPoint;

            // The two points get the same base rotation, but the ShiLing's is turned 180 degrees
            // about z, so they face opposite ways.
            if (flag) {
                xyHero.SetActive(true);
                xyShiLing.SetActive(true);
                xyHero.transform.localEulerAngles = PlayerService.Instance.GetVector3SidToTori();
                xyShiLing.transform.localEulerAngles = PlayerService.Instance.GetVector3SidToTori() + new Vector3(0, 0, 180);
            } else {
                xyHero.SetActive(false);
                xyShiLing.SetActive(false);
            }
        }

        void HandleChain(Hero hero, ShiLing shiLing) {
            if (MapMgr.currentMapType == EMapType.副本) {
                // chainLine is null when DestroyChain ran outside 副本 while openChain stayed true.
                // Clearing openChain lets RefreshOrnament fetch and set up the line again.
                if (chainLine == null) {
                    openChain = false;
                    RefreshOrnament();
                    return;
                }
                //中间由两个点相距够远，才会有曲线弧度的表现，所以对世灵的位置进行偏移
                _linePosList = new List<Vector3>();
                // AddPos adds MAX points from t = 0 up to 0.95, so the end point is appended
                // separately, giving 21 positions.
                AddPos(hero.transform.position + new Vector3(0, 0.4f, 0), shiLing.transform.position + new Vector3(0, 0.4f, 0), 1);
                _linePosList.Add(shiLing.transform.position + new Vector3(0, 0.4f, 0));
                chainLine.positionCount = _linePosList.Count;
                for (int i = 0, l = _linePosList.Count; i < l; i++) {
                    chainLine.SetPosition(i, _linePosList[i]);
                }
                // The collider's two points are given relative to the line object's position.
                chainLine.gameObject.FindChildNodeComponent<EdgeCollider2D>("collider").points = new Vector2[] {
                    hero.GetCenterPos() - chainLine.transform.position, shiLing.GetCenterPos() - chainLine.transform.position,
                };
            }
            else {
                DestroyChain();
            }
            // While the hero is in any of the three attack states, chainAttacking keeps its
            // current value.
            if(hero.sequentState==ERoleState.攻击1 || hero.sequentState == ERoleState.攻击2 || hero.sequentState == ERoleState.攻击3) {
                return;
            }
            // ChangeChainShader is called only when the flag flips, not every frame.
            if (!forbiddenChain) {
                if (!chainAttacking) {
                    chainAttacking = true;
                    ChangeChainShader(true);
                }
            }
            else {
                if (chainAttacking) {
                    chainAttacking = false;
                    ChangeChainShader(false);
                }
            }
            
        }

        public void DestroyChain() {
            if (chainLine != null) {
                // Only the object is deactivated. Clearing chainLine is what makes the next
                // opening fetch it again.
                chainLine.transform.parent.gameObject.SetActive(false);
                chainLine = null;
            }
        }

        void ChangeChainShader(bool isActive) {
            if (chainLine != null) {
                chainLine.GetComponent<Animator>().SetBool("Active", isActive);
                chainAttack.isActive = isActive;
            }
        }

        void AddPos(Vector3 startPos, Vector3 destPos, float displace) {
            //******计算弧形**********//
            float radio = (startPos - destPos).magnitude;
            for (int i = 0; i < MAX; i++) {
                Vector3 pos = Vector3.Lerp(startPos, destPos, (i * 1.0f) / MAX);
                // Offsets are zero until ChangeOffsets writes them, so by default the points lie
                // on the straight line.
                pos += _linePosListSave[i];
                _linePosList.Add(pos);
            }
            //计算shader里面的角度
            float shaderAngle = Vector2.SignedAngle(destPos-startPos, Vector2.right);
            shaderAngle = shaderAngle <= 0 ? 360 + shaderAngle : shaderAngle;

            // Cached from the first line seen and kept after DestroyChain.
            if (material == null && chainLine != null)
                material = chainLine.material;
            material.SetFloat("_XiShu2", radio / 2);
            // Dividing by 57.3, roughly the number of degrees in a radian, converts the angle to
            // radians.
            material.SetFloat("_Angle", shaderAngle / 57.3f);
            material.SetVector("_Center", (startPos + destPos) / 2);
        }

        void InitOffsets()
        {
            if (_linePosListSave == null)
            {
                _linePosListSave = new List<Vector3>();
            }
            for (int i = 0; i < MAX; i++)
            {
                _linePosListSave.Add(Vector3.zero);
            }
            int a = 10;
            for (int i = 0; i < MAX; i++)
            {
                // Gives a parabola over the index: i = 0 → 0, i = 10 → 5, i = 19 → 0.95.
                ss[i] = (a * a - (a - i) * (a - i)) * 0.05f;
            }
        }

        void ChangeOffsets()
        {
            // Starting at 1 keeps index 0 at zero, so the chain stays attached at its start. Each
            // other point is lifted by about 0.1 ± 0.01 times ss. For example, index 10 rises
            // about 0.5.
            for (int i = 1; i < MAX; i++)
            {
                float x = 0;
                float z = 0;
                float y = 0.1f + (UnityEngine.Random.value - 0.5f) * 0.02f;
                Vector3 tempPos = new Vector3(x, y, z);
                _linePosListSave[i] = tempPos * ss[i];
            }
        }
    }
}
