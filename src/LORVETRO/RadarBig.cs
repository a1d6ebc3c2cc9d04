/*
 * Drives the large two-triangle stat radar. Each refresh reads six integer stats from the scene
 * proxy's StyleAttribute, writes them into the value labels, and animates each triangle's Figure
 * mesh toward value/50 along its pivots. Awake resolves the proxy and every child mesh, label and
 * icon by path, and Start then does the first refresh. The stats of the last refresh are kept as a
 * deep copy, so the next RefreshRadar can pulse the icon and label of each stat that changed.
 */
using Stars;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class RadarBig : MonoBehaviour
    {
        private SceneProxy sceneProxy;
        /// <summary>
        /// Each triangle has a Figure mesh, which ShowSingle animates, and an Up mesh that
        /// InitRadar sorts one order above it.
        /// </summary>
        private RadarMesh TopUpMesh, TopFigureMesh;
        private RadarMesh BottomUpMesh, BottomFigureMesh;
        /// <summary>
        /// One value label and one icon per stat: the top triangle uses JieTou, LiXing and ReXue,
        /// and the bottom one uses TouQie, GanZhi/GaneZhi and JiaoYi.
        /// </summary>
        private UILabel JieTou_Num;
        private UISprite JieTou_Icon;
        private UILabel LiXing_Num;
        private UISprite LiXing_Icon;
        private UILabel ReXue_Num;
        private UISprite ReXue_Icon;

        private UILabel TouQie_Num;
        private UISprite TouQie_Icon;
        private UILabel GanZhi_Num;
        private UISprite GaneZhi_Icon;
        private UILabel JiaoYi_Num;
        private UISprite JiaoYi_Icon;

        /// <summary>
        /// Snapshot of the stats at the last refresh. It is null until the first refresh, so that
        /// refresh pulses no labels.
        /// </summary>
        private CharacterStyle nowCharacterStyle;

        /// <summary>
        /// Looks up the proxy and all child references by path under this object; RefreshRadar and
        /// ShowSingle later use them without null checks.
        /// </summary>
        void Awake()
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            TopFigureMesh = FTHelper.FindChildNodeComponent<RadarMesh>(gameObject, "top/shape/Figure");
            TopUpMesh = FTHelper.FindChildNodeComponent<RadarMesh>(gameObject, "top/shape/Up");
            BottomFigureMesh = FTHelper.FindChildNodeComponent<RadarMesh>(gameObject, "bottom/shape/Figure");
            BottomUpMesh = FTHelper.FindChildNodeComponent<RadarMesh>(gameObject, "bottom/shape/Up");
            JieTou_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "街头/value");
            JieTou_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "街头/icon");
            LiXing_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "理性/value");
            LiXing_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "理性/icon");
            ReXue_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "热血/value");
            ReXue_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "热血/icon");
            TouQie_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "偷窃/value");
            TouQie_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "偷窃/icon");
            GanZhi_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "感知/value");
            GaneZhi_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "感知/icon");
            JiaoYi_Num = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "砍价/value");
            JiaoYi_Icon = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "砍价/icon");
        }
        void Start()
        {
            RefreshRadar();
        }

        /// <summary>
        /// Gives each Figure mesh the start order and each Up mesh the next one, so Up draws over
        /// Figure. UIRadar passes 21, which gives orders 21 and 22.
        /// </summary>
        public void InitRadar(int meshSortOrderStart,int intervalX = 150)
        {
            TopFigureMesh.GetComponent<MeshRenderer>().sortingOrder = meshSortOrderStart;
            TopUpMesh.GetComponent<MeshRenderer>().sortingOrder = meshSortOrderStart + 1;

            BottomFigureMesh.GetComponent<MeshRenderer>().sortingOrder = meshSortOrderStart;
            BottomUpMesh.GetComponent<MeshRenderer>().sortingOrder = meshSortOrderStart + 1;
        }
        public void RefreshRadar()
        {
            // activeSelf checks only this object's own flag. While the refresh is skipped the
            // snapshot isn't updated, so the next refresh compares against older values. Hiding by
            // zero scale, as UIRadar does, leaves the object active.
            if (!this.gameObject.activeSelf) return;
            CharacterStyle characterStyle = sceneProxy.StyleAttribute;
            int jieTou = characterStyle.jieTou;
            int liXing = characterStyle.liXing;
            int reXue = characterStyle.reXue;
            int touQie = characterStyle.touQie;
            int ganXing = characterStyle.ganXing;
            int kanJia = characterStyle.kanJia;
            Debug.Log($"雷达属性：街头{jieTou}，理性{liXing}，热血{reXue}，偷窃{touQie}，感性{ganXing}，砍价{kanJia}");
            // leftTop, rightTop and bottom of each RadarParam feed the three corners of one
            // triangle, and every maximum is 50.
            RadarInfo radarInfo = new RadarInfo();
            radarInfo.top.value = new RadarParam(jieTou, liXing, reXue);
            radarInfo.top.max = new RadarParam(50, 50, 50);
            radarInfo.bottom.value = new RadarParam(touQie, ganXing, kanJia);
            radarInfo.bottom.max = new RadarParam(50, 50, 50);

            // Each stat that differs from the snapshot starts its own pulse coroutine, so several
            // can run at once.
            if (nowCharacterStyle != null)
            {
                if (nowCharacterStyle.jieTou != jieTou)
                {
                    StartCoroutine(LabelAnimate(JieTou_Icon, JieTou_Num));
                }
                if (nowCharacterStyle.liXing != liXing)
                {
                    StartCoroutine(LabelAnimate(LiXing_Icon, LiXing_Num));
                }
                if (nowCharacterStyle.reXue != reXue)
                {
                    StartCoroutine(LabelAnimate(ReXue_Icon, ReXue_Num));
                }
                if (nowCharacterStyle.touQie != touQie)
                {
                    StartCoroutine(LabelAnimate(TouQie_Icon, TouQie_Num));
                }
                if (nowCharacterStyle.ganXing != ganXing)
                {
                    StartCoroutine(LabelAnimate(GaneZhi_Icon, GanZhi_Num));
                }
                if (nowCharacterStyle.kanJia != kanJia)
                {
                    StartCoroutine(LabelAnimate(JiaoYi_Icon, JiaoYi_Num));
                }
            }

            // Deep copy, so later comparisons see the values from this refresh even if the proxy's
            // object is changed in place.
            nowCharacterStyle = (CharacterStyle)characterStyle.DepthClone();

            ShowFigure(radarInfo);
        }

        private void ShowFigure(RadarInfo radarInfo)
        {
            ShowSingle(radarInfo.top, true);
            ShowSingle(radarInfo.bottom, false);
        }
        private void ShowSingle(RadarSingle radar, bool isTop)
        {
            // Fraction of the maximum, rounded to two decimals. A value equal to its maximum gives
            // 1, which places that vertex on its pivot.
            float factor1 = (float)Math.Round(radar.value.leftTop / radar.max.leftTop, 2);
            float factor2 = (float)Math.Round(radar.value.rightTop / radar.max.rightTop, 2);
            float factor3 = (float)Math.Round(radar.value.bottom / radar.max.bottom, 2);
            // A zero fraction is raised to 0.02, so that vertex sits slightly off the center
            // instead of on it.
            if (factor1 == 0) factor1 = 0.02f;
            if (factor2 == 0) factor2 = 0.02f;
            if (factor3 == 0) factor3 = 0.02f;


            // In English the icons get fixed pixel sizes; in any other language they keep the
            // sizes from the prefab.
            bool language_flag = SaveService.Language == ELanguageName.英语;
                

            #region 设置显示的属性值
            if (isTop)
            {
                JieTou_Num.text = radar.value.leftTop.ToString();
                LiXing_Num.text = radar.value.rightTop.ToString();
                ReXue_Num.text = radar.value.bottom.ToString();
                if (language_flag)
                {
                    JieTou_Icon.width = 154;
                    JieTou_Icon.height = 230;

                    LiXing_Icon.width = 250;
                    LiXing_Icon.height = 172;

                    ReXue_Icon.width = 200;
                    ReXue_Icon.height = 172;
                }
            }
            else
            {
                TouQie_Num.text = radar.value.leftTop.ToString();
                GanZhi_Num.text = radar.value.rightTop.ToString();
                JiaoYi_Num.text = radar.value.bottom.ToString();
                if (language_flag)
                {
                    TouQie_Icon.width = 230;
                    TouQie_Icon.height = 174;

                    GaneZhi_Icon.width = 150;
                    GaneZhi_Icon.height = 168;

                    JiaoYi_Icon.width = 180;
                    JiaoYi_Icon.height = 146;
                }
            }
            #endregion

            // Index 0 drives the mesh's first pivot, index 1 the second and index 2 the third.
            float[] factor = new float[] { factor1, factor2, factor3 };
            if (isTop)
            {
                // UpEeffect steps the Figure mesh from its current factors to these over 40
                // frames.
                TopFigureMesh.gameObject.SetActive(true);
                StartCoroutine(TopFigureMesh.UpEeffect(factor));
            }
            else
            {
                BottomFigureMesh.gameObject.SetActive(true);
                StartCoroutine(BottomFigureMesh.UpEeffect(factor));
            }

        }


        /// <summary>
        /// Pulses an icon and a label three times, each cycle lasting about 0.35 seconds. Within a
        /// cycle the lerp runs from the resting scale to the resting scale plus twice the
        /// amplitude, and any rate past the midpoint is mirrored back, so the scale rises and then
        /// falls. For the icon, three quarters into a cycle the lerp gives 0.82 + 0.6 × 0.75 =
        /// 1.27. That is above 1.12, so it becomes 0.82 + 1.42 − 1.27 = 0.97. The label peaks at
        /// 1.5.
        /// </summary>
        IEnumerator LabelAnimate(UISprite iconTrans, UILabel lableTrans)
        {
            int cycleCount = 0, cycleMax = 3;
            float timeCount = 0, timeMax = 0.35f;
            float iconScale = 0.3f, labelScale = 0.5f;
            float iconScaleDefault = 0.82f, iconScaleMaxe = iconScaleDefault + 2 * iconScale;
            float labelScaleMaxe = 1 + 2 * labelScale;
            // Because timeCount resets every cycle, the time test never ends the loop; only
            // cycleCount does.
            while (timeCount <= timeMax && cycleCount < cycleMax)
            {
                float iconScaleRate = Mathf.Lerp(iconScaleDefault, iconScaleMaxe, timeCount / timeMax);
                if (iconScaleRate > iconScaleDefault + iconScale) iconScaleRate = iconScaleDefault + iconScaleMaxe - iconScaleRate;
                iconTrans.transform.localScale = Vector3.one * iconScaleRate;

                float labelScaleRate = Mathf.Lerp(1, labelScaleMaxe, timeCount / timeMax);
                if (labelScaleRate > 1 + labelScale) labelScaleRate = 1 + labelScaleMaxe - labelScaleRate;
                lableTrans.transform.localScale = Vector3.one * labelScaleRate;

                yield return null;
                // Time beyond 0.35 is dropped when the counter resets, so each new cycle starts
                // exactly at the resting scale.
                timeCount += Time.deltaTime;
                if (timeCount > timeMax)
                {
                    timeCount = 0;
                    cycleCount++;
                }
            }
            // Restores the resting scales, since the last frame of a cycle rarely lands exactly on
            // its end.
            iconTrans.transform.localScale = Vector3.one * iconScaleDefault;
            lableTrans.transform.localScale = Vector3.one;
        }
    }


}
