/*
 * Builds a static scene object from a prefab named after its object id and attaches it under the
 * character's model parent. It then adds map-specific extras: trigger events, a collider and
 * particle spawners for beds, night materials for certain objects, a staggered start for water
 * drops and a bobbing tween for candles. OnAwake does the loading and setup; OnStart then adjusts
 * animation state and tweens on the result.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 场景角色
    /// </summary>
    public class ObjectCharacter : Character
    {
        [Header("角色Id")]
        public EObjectId objectId;

        public GameObject modelGo;
        /// <summary>
        /// true:Trigger触发器进入 执行剧情   
        /// </summary>
        public bool loadTrigger;

        public override int CharacterId => (int)objectId;
        public override string CharacterName => objectId.ToString();

        #region 生命周期函数

        protected override void SetParam()
        {
            if (this.objectId == EObjectId.瀑布)
            {
                bgmId = 208u;
            }
        }

        protected override void OnAwake()
        {
            // The prefab path is built from the enum name, so renaming an EObjectId member changes
            // which prefab loads. If the load returns null, the model-dependent setup in this
            // block is skipped.
            string modelPath = $"Prefabs\\MapObject\\{objectId.ToString()}.prefab";
            modelGo = Stars.ResourceMgr.GetGameObject(modelPath);
            if (modelGo != null)
            {
                //不改变缩放
                Vector3 localScale = modelGo.transform.localScale;
                // Local scale and position are saved before reparenting and restored after, so the
                // prefab keeps its authored offset and size under modelParent.
                Vector3 modelLocalPosition = modelGo.transform.localPosition;
                modelGo.transform.SetParent(this.modelParent);
                modelGo.transform.localPosition = modelLocalPosition;
                modelGo.transform.localEulerAngles = Vector3.zero;
                modelGo.transform.localScale = localScale;
                this.animator = modelGo.GetComponent<Animator>();
                if (loadTrigger)
                {
                    modelGo.transform.GetOrAddComponent<SceneTriggerEvent>().LoadEvent(MapMgr.nowMapId, this.CharacterId);
                }
            }
            //床(不是酒馆二楼）
            if (MapMgr.nowMapId != EGameMap.酒馆二楼 && this.objectId == EObjectId.床)
            {
                // Defaults apply to any other map: 6 for the collider value and no particle
                // objects. Example: on 海岛营地 the collider gets 15 and ten particle objects are
                // placed at local x 18 (17 + 1), y 2. On 城镇 the value is 15 but objNum stays 0, so
                // no particles are created.
                float offset = 6f; float offsetIndent = 0f; int objNum = 0;
                if (MapMgr.nowMapId == EGameMap.海岛营地)
                {
                    offset = 15f;
                    offsetIndent = 1f;
                    objNum = 10;
                }
                //--------出生营地2添加城镇的床--->>>
                else if (MapMgr.nowMapId == EGameMap.城镇)
                {
                    offset = 15f;
                    offsetIndent = -3f;
                }
                else if (MapMgr.nowMapId == EGameMap.酒馆一楼)
                {
                    offset = 4f;
                    objNum = 10;
                }

                // The float passed here is the per-map value chosen above; the bed's collider is
                // attached to the loaded model, not to this character's root.
                FTHelper.AddCircleCollider(modelGo, offset, Vector2.zero, true);
                if (objNum > 0)
                {
                    for (int i = 0; i < objNum; i++)
                    {

                        GameObject obj = new GameObject("diu_zd" + i.ToString());
                        obj.transform.parent = modelGo.transform;
                        obj.transform.localPosition = new Vector3(17f + offsetIndent, 2f, 0);
                        ParticleSystem ps = obj.AddComponent<ParticleSystem>();
                        ps.simulationSpace = ParticleSystemSimulationSpace.World;
                        Stars.CommonData.SetStarsParent(ps);
                        obj.AddComponent<ParticleDestroy>().parstr = "gold_drop1";
                    }
                }
            }

            // The night check is taken once here, so a later change of time period does not update
            // materials set by the callback below.
            bool isNight = sceneProxy.saveData.currentTimePeriod == ETimePeriod.夜晚;
            Material nightMaterial = GameFacade.Get().materials[2];

            FTHelper.AddRenderOrder<SpriteRenderer>(transform, this.roleSortingOrder, (Renderer sr) =>
            {
                if (isNight)//夜晚使用材质
                {
                    // Only the statue and the plaza bloodstain switch to materials[2] at night;
                    // other objects keep their renderer materials.
                    if (objectId == EObjectId.雕像||objectId==EObjectId.城镇广场血迹)
                    {
                        sr.material = nightMaterial;
                    }
                }
            });

            if (this.animator == null)
            {
                this.animator = this.transform.GetComponent<Animator>();
            }
            if (this.objectId == EObjectId.水滴)
            {
                this.animator.enabled = false;
                // The animator restarts after a random 0.5 to 3.5 second delay, so several water
                // drops in one scene do not animate in step.
                Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(UnityEngine.Random.Range(0.5f, 3.5f), () =>
                 {
                     this.animator.enabled = true;
                 });
            }
        }

        protected override void OnStart()
        {
            //雕像已安装
            if (objectId == EObjectId.雕像)
            {
                // When the saved data says the statue is fitted, the animator's EMotion parameter
                // is set to 2 at start.
                if (sceneProxy.OpenData.statueFitting)
                {
                    this.animator.SetInteger("EMotion", 2);
                }
            }
            //蜡烛抖动效果
            else if (objectId == EObjectId.蜡烛)
            {
                TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
                var nolTrans = this.transform.localPosition;
                tween.from = nolTrans;
                // The candle tween runs from its current local position to a point 0.05 to 0.07
                // units higher, with the height picked once per candle.
                tween.to = nolTrans + new Vector3(0, Random.Range(0.05f, 0.07f), 0);
                tween.enabled = true;
            }
        }

        #endregion 生命周期函数

        public override InteractiveEvent CreateInteractiveIcon(GameObject icon, bool addEvent = true)
        {
            icon.SetActive(true);
            icon.transform.SetParent(modelGo.transform);
            Vector3 localPos = Vector3.zero;

            // The icon is parented to the model at its origin, except for the plaza bloodstain,
            // which uses (-10, -2.7). With addEvent false, no ObjectEvent is attached and null is
            // returned.
            if (objectId == EObjectId.城镇广场血迹)
            {
                localPos = new Vector3(-10, -2.7f);
            }
            icon.transform.localPosition = localPos;
            if (addEvent)
            {
                return icon.transform.GetOrAddComponent<ObjectEvent>();
            }
            else
            {
                return null;
            }
        }
    }
}
