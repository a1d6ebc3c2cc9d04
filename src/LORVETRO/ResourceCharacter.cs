/*
 * Builds and drives a map resource point: a treasure box, breakable object, collection point, hint
 * point or trap. InitResouceModel loads the prefab chosen from the point data and attaches the
 * matching ResourcePoint component. It also reads the saved status, adds colliders, map markers
 * and interaction flows, and decides whether the model starts visible. OnStart applies the saved
 * status to visibility and animation. OnUpdate pauses or resumes the point's looping sound
 * according to camera view and player control. InteractiveResource and BeATK handle key
 * interaction and attacks, which roll item drops and record the point as interacted in the save
 * data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace LORVETRO
{
    /// <summary>
    /// 资源点角色
    /// </summary>
    public class ResourceCharacter : Character
    {
        [Header("角色Id")]
        public EResouceId resourceId;

        public GameObject modelGo;
        /// <summary>
        /// 资源点脚本
        /// </summary>
        public ResourcePoint resourcePoint;

        /// <summary>
        /// Set by InitResouceModel and read later by RefreshShader and HandleBeAttackedEffect, so
        /// those must not run before initialization.
        /// </summary>
        private MapResourcePoint resourcePointData;
        /// <summary>
        /// Saved status read during initialization. It stays at the enum default when no
        /// ResourcePoint component was attached, in which case OnStart changes nothing.
        /// </summary>
        private EResourceStatus resourceStatus;
        /// <summary>
        /// Static, so the 0.1 second break-sound throttle in BeATK is shared by every resource
        /// point: hitting five crates in the same frame plays one sound.
        /// </summary>
        private static float lastAudioTime;
        /// <summary>
        /// Seconds accumulated since the last sound check in OnUpdate; reset to zero each time it
        /// passes 0.5.
        /// </summary>
        private float checkBgmInterval;

        public override int CharacterId => (int)resourceId;
        public override string CharacterName => resourceId.ToString();

        /// <summary>
        /// Must be called before Start, since OnStart relies on the resourceStatus and
        /// resourcePoint values set here.
        /// </summary>
        public void InitResouceModel(MapResourcePoint _resourcePointData)
        {
            resourcePointData = _resourcePointData;

            this.gameObject.tag = "ResourcePoint";//tag设置为资源

            resourceId = resourcePointData.resourceId;
            var resourceType = resourcePointData.resourceType;
            EMapIndicationType mapIndication = EMapIndicationType.None;
            string modelPath = null;
            float firstOffset = 0;
            float secondOffset = 0;
            // Each branch picks a prefab path and, for some types, two float values later handed
            // to FTHelper.AddCircleCollider. A value of 0 means no collider is added for it, so
            // hint points and traps get none here.
            switch (resourceType)
            {
                case EResourceType.宝箱:
                    switch (resourcePointData.boxMaterial)
                    {
                        case EBoxMaterial.宝箱:
                            if (resourcePointData.resourceDirection == EResourceDirection.背面)
                            {
                                modelPath = "Animation\\地图\\资源点\\宝箱\\modelBack.prefab";
                            }
                            else
                            {
                                modelPath = "Animation\\地图\\资源点\\宝箱\\modelFront.prefab";
                            }
                            firstOffset = 1.5f;
                            secondOffset = 0.6f;
                            break;
                        case EBoxMaterial.光点:
                            modelPath = "Animation\\地图\\资源点\\宝箱\\modelPoint.prefab";
                            firstOffset = 1.2f;
                            secondOffset = 0.4f;
                            // Only light-point boxes get a sound id here; DisplayModel uses it to
                            // create the looping sound.
                            this.bgmId = 206u;
                            break;
                    }
                    mapIndication = EMapIndicationType.宝箱;
                    break;
                case EResourceType.可破坏点:
                    // The prefab name comes from the EBrokenMaterial member name, so the enum
                    // members and the prefab files must match.
                    modelPath = $"Animation\\地图\\资源点\\可破坏点\\{resourcePointData.brokenMaterial.ToString()}.prefab";
                    switch (resourcePointData.brokenMaterial)
                    {
                        case EBrokenMaterial.关卡1_7门:
                            mapIndication = EMapIndicationType.机关;
                            break;
                        case EBrokenMaterial.干草堆尖顶:
                            // The haystack variants call OffsetHead with their own vectors; the
                            // break path in BeATK later places the flame under modelHead.
                            OffsetHead(new Vector3(0, 1, 0));
                            break;
                        case EBrokenMaterial.干草堆平顶横:
                            OffsetHead(new Vector3(-0.26f, 0.26f, 0));
                            break;
                        case EBrokenMaterial.干草堆平顶竖:
                            OffsetHead(new Vector3(0, 0.75f, 0));
                            break;
                    }


                    break;
                case EResourceType.采集点:
                    modelPath = $"Animation\\地图\\资源点\\采集点\\{resourcePointData.collectionMaterial.ToString()}.prefab";
                    // 掉落加入共用的地图数据：只在它还没有掉落时加入一次（每次创建地图都会走到这里）
                    var drops = resourcePointData.dropConfigs.Count == 0 ? resourcePointData.dropConfigs : new List<DropConfig>();
                    // 金贼巢穴 adds no drop entry here and only sets collider values.
                    switch (resourcePointData.collectionMaterial)
                    {
                        case ECollectionMaterial.绿水晶:
                            {
                                drops.Add(new(44, 1, 50, 20));
                                firstOffset = 1.5f;
                                secondOffset = 0.6f;
                                break;
                            }

                        case ECollectionMaterial.紫水晶:
                            drops.Add(new(78, 1, 50, 20));
                            firstOffset = 1.5f;
                            secondOffset = 0.6f;
                            break;
                        case ECollectionMaterial.草药:
                            drops.Add(new(25, 1, 50, 20));
                            firstOffset = 1.5f;
                            secondOffset = 0.6f;
                            break;
                        case ECollectionMaterial.红水晶:
                            drops.Add(new(105, 1, 10, 20));
                            firstOffset = 1.5f;
                            secondOffset = 0.6f;
                            break;
                        case ECollectionMaterial.金贼巢穴:
                            firstOffset = 2;
                            secondOffset = 0.6f;
                            break;
                    }
                    break;
                case EResourceType.提示点:
                    modelPath = "Animation\\地图\\资源点\\提示点\\model.prefab";
                    break;
                case EResourceType.陷阱:
                    if (resourcePointData.trapType == ETrapType.炸药桶)
                    {
                        // Powder barrels append their barrel variant name to the trap name, so
                        // each variant loads its own prefab.
                        modelPath = $"Animation\\地图\\资源点\\陷阱\\{resourcePointData.trapType.ToString()}{resourcePointData.bombBarrelType.ToString()}.prefab";
                    }
                    else
                    {
                        modelPath = $"Animation\\地图\\资源点\\陷阱\\{resourcePointData.trapType.ToString()}.prefab";
                    }
                    break;
            }
            // When the load yields null, the component, collider, marker and flow setup below is
            // skipped.
            modelGo = Stars.ResourceMgr.GetGameObject(modelPath);
            if (modelGo != null)
            {
                //不改变缩放
                Vector3 localScale = modelGo.transform.localScale;
                modelGo.transform.SetParent(this.modelParent);
                // Unlike ObjectCharacter, the model's local position is reset to zero here rather
                // than kept; only the scale is restored after reparenting.
                modelGo.transform.localPosition = Vector3.zero;
                modelGo.transform.localEulerAngles = Vector3.zero;
                modelGo.transform.localScale = localScale;
                this.animator = modelGo.GetComponent<Animator>();
                //资源点类型在此处赋值
                if (resourceType == EResourceType.陷阱)
                {
                    // Each trap type maps to its own ResourcePoint subclass, and a trap type not
                    // listed leaves resourcePoint as it was. All non-trap types use the base
                    // ResourcePoint.
                    switch (resourcePointData.trapType)
                    {
                        case ETrapType.地刺:
                            this.resourcePoint = modelGo.transform.GetOrAddComponent<GroundThornResource>();
                            break;
                        case ETrapType.炸药桶:
                            this.resourcePoint = modelGo.transform.GetOrAddComponent<BoomBarrelResource>();
                            break;
                        case ETrapType.赤纹陷阱:
                            this.resourcePoint = modelGo.transform.GetOrAddComponent<ChiWenResource>();
                            break;
                    }
                }
                else
                {
                    this.resourcePoint = modelGo.transform.GetOrAddComponent<ResourcePoint>();
                }

                if (this.resourcePoint)
                {
                    //先初始化点
                    this.resourcePoint.Init(resourcePointData, this);
                    // The point is initialized before the status is read. The status then decides
                    // in OnStart whether the model is shown and which animation state it takes.
                    this.resourceStatus = sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, this.CharacterId);
                }
                // Both colliders share the (0.5, -0.5) offset; CreateInteractiveIcon later places
                // the icon at that offset.
                if (firstOffset > 0)
                {
                    FTHelper.AddCircleCollider(modelGo, firstOffset, new Vector2(0.5f, -0.5f), true);
                }
                if (secondOffset > 0)
                {
                    FTHelper.AddCircleCollider(modelGo, secondOffset, new Vector2(0.5f, -0.5f), true);
                }
                if (mapIndication != EMapIndicationType.None)
                {
                    var mapIndicationComponent = modelGo.AddComponent<MapIndication>();
                    mapIndicationComponent.mapIndicationType = mapIndication;
                }
                // Points that cannot be broken by attack and are not yet interacted get a scene
                // trigger event and a temporary flow fired by a key click on this resource id in
                // the current scene. In a dungeon map, the flow also carries a condition that all
                // monsters are dead, tied to the 房间里有怪物导致无法使用功能 murmur type.
                if (resourcePointData.allowBroken == false && resourceStatus != EResourceStatus.已交互)
                {
                    if (resourceType == EResourceType.宝箱 || resourceType == EResourceType.可破坏点 || resourceType == EResourceType.采集点)
                    {
                        modelGo.transform.GetOrAddComponent<SceneTriggerEvent>().LoadEvent(MapMgr.nowMapId, (int)resourcePointData.resourceId);
                        // Each call asks the track manager for a new flow id and adds another
                        // temporary flow, so every map build registers its own flow.
                        var flow = new NormalTask();
                        flow.tid = GameFacade.GetTrackMgr().GetNewFlowId();
                        flow.tname = "互动资源点-" + resourcePointData.resourceId;
                        //怪物或者资源点进入副本才添加条件，进入副本探索模式不能让怪物移动。资源点互动条件需要怪物必须停止移动
                        if (MapMgr.currentMapType == EMapType.副本)
                        {
                            var tempCondition = new TaskCondition();
                            tempCondition.eCountOperation = EFlowCondition.怪物全部死亡;
                            tempCondition.murmurType = EMurmurOpenType.房间里有怪物导致无法使用功能;
                            flow.conditionList.Add(tempCondition);
                        }
                        var tempEvent = new PlayerEvent()
                        {
                            map = MapMgr.nowMapId,
                            characterId = (int)resourcePointData.resourceId,
                            playerEvent = EPlayerEvent.按键点击,
                            lifeRange = EPlayerEvtLifeRange.当前场景,
                        };
                        flow.evt = tempEvent;
                        GameFacade.GetTrackMgr().AddTempFlow(flow);
                    }
                }
            }
            // Visibility rule: explore points add a trigger collider on the root using
            // triggerRange and start hidden. Otherwise, a point is hidden only when it needs a
            // condition and its open type is 隐藏显示.
            bool displayModel = true;
            if (resourcePointData.needExplore)
            {
                FTHelper.AddCircleCollider(this.gameObject, resourcePointData.triggerRange, new Vector2(0.5f, -0.5f), true);
                displayModel = false;
            }
            else
            {
                if (resourcePointData.needCondition)
                {
                    if (resourcePointData.resourceOpenType == EResourceOpenType.隐藏显示)
                    {
                        displayModel = false;
                    }
                }
            }
            //资源点对象中，模型可能谁的角色渲染前后关系(各个点渲染前后关系不一样，传入null)
            FTHelper.AddRenderOrder<SpriteRenderer>(transform, this.roleSortingOrder, null);
            // DisplayModel runs before RefreshShader, and OnStart may later override this
            // visibility from the saved status.
            this.DisplayModel(displayModel);

            this.RefreshShader();
        }
        /// <summary>
        /// Shows or hides the model. On the first show with a sound id, a looping sound is created
        /// and paused straight away; OnUpdate is what unpauses it once the point is in view and the
        /// player has control. Hiding only pauses the sound.
        /// </summary>
        public void DisplayModel(bool flag)
        {
            modelGo.SetActive(flag);
            //播放未交互的光点的声音
            if (flag)
            {
                if (bgmId > 0 && bgmAudio == false)
                {
                    bgmAudio = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(bgmId, 1f, true, EAudioType.音效, -1);
                    bgmAudio.Pause();
                }
            }
            else
            {
                if (bgmAudio)
                {
                    bgmAudio.Pause();
                }
            }
        }

        /// <summary>
        /// Chooses the material from the map and character id. The red cedar breakable keeps its
        /// own material, and standard treasure boxes on 鬣狗公会一楼 use materials[4]. A null material
        /// leaves the renderers unchanged.
        /// </summary>
        public void RefreshShader()
        {
            //暂时有冬季城镇阴天的红杉林使用的是原始的材质
            if (resourcePointData.resourceType == EResourceType.可破坏点 && resourcePointData.brokenMaterial == EBrokenMaterial.红杉林树)
            {
                return;
            }
            Material shader = GameFacade.Get().GetCharacterMaterial(MapMgr.nowMapId, CharacterId);

            if (MapMgr.nowMapId == EGameMap.鬣狗公会一楼 && resourcePointData.resourceType == EResourceType.宝箱 && resourcePointData.boxMaterial == EBoxMaterial.宝箱)
            {
                shader = GameFacade.Get().materials[4];
            }

            if (shader != null)
            {
                FTHelper.SetRenderShader<SpriteRenderer>(transform, shader, null);
            }
        }

        /// <summary>
        /// Key-interaction path. It records the point as 已交互, plays a sound by type and drops the
        /// point's items. It then reports the 互动资源 murmur condition and, for explore points,
        /// updates an achievement. Does nothing when no ResourcePoint was attached.
        /// </summary>
        public void InteractiveResource()
        {
            if (this.resourcePoint != null)
            {
                MapResourcePoint mrp = resourcePoint.resourcePointData;
                bool recordFlag = false;
                // recordFlag is true only for breakable and collection points that cannot be
                // broken by attacks, and it is passed as the last argument of
                // UpdateResourceStatus. Example: a treasure box passes false; a non-breakable herb
                // point passes true.
                if (mrp.resourceType == EResourceType.可破坏点 || mrp.resourceType == EResourceType.采集点)
                {
                    if (!mrp.allowBroken)
                    {
                        recordFlag = true;
                    }
                }
                //标记交互状态
                sceneProxy.saveData.UpdateResourceStatus(MapMgr.nowMapId, CharacterId, EResourceStatus.已交互, recordFlag);
                EAudioId interactSound = EAudioId.None;
                // Only standard boxes, the three crystals and herbs have sounds. Light points,
                // 金贼巢穴 and other types play none.
                switch (mrp.resourceType)
                {
                    case EResourceType.宝箱:
                        if (mrp.boxMaterial == EBoxMaterial.宝箱)
                        {
                            interactSound = EAudioId.打开宝箱;
                        }
                        break;
                    case EResourceType.采集点:
                        {
                            switch (mrp.collectionMaterial)
                            {
                                case ECollectionMaterial.绿水晶:
                                case ECollectionMaterial.红水晶:
                                case ECollectionMaterial.紫水晶:
                                    interactSound = EAudioId.互动矿石;
                                    break;
                                case ECollectionMaterial.草药:
                                    interactSound = EAudioId.互动植物;
                                    break;
                            }
                            break;
                        }
                }
                if (interactSound != EAudioId.None)
                {
                    Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)interactSound, 1.0f, false, EAudioType.音效);
                }
                resourcePoint.DropItems();
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.互动资源, this.CharacterId);
                //资源点是否和探索物品关联
                if (resourcePoint.resourcePointData.needExplore)
                {
                    SaveService.UpdateAchievement(EAchievement.第一次收集托莉发现的物品);
                }
            }
        }

        #region 生命周期函数

        /// <summary>
        /// Only logs creation; model setup happens in InitResouceModel.
        /// </summary>
        protected override void OnAwake()
        {
            Log("创建", LogType.Log);
        }

        /// <summary>
        /// Applies the saved status once the model exists. For an interacted point, powder barrels
        /// and light-point boxes are hidden, and anything else stays shown with the animator
        /// EMotion parameter set to 2. A status that is neither default nor 已交互 keeps display true,
        /// so the model is shown even if InitResouceModel had hidden it.
        /// </summary>
        protected override void OnStart()
        {
            if (resourceStatus != default(EResourceStatus))
            {
                bool display = true;
                if (resourceStatus == EResourceStatus.已交互)
                {
                    MapResourcePoint mrp = resourcePoint.resourcePointData;
                    if (mrp.resourceType == EResourceType.陷阱)
                    {
                        if (mrp.trapType == ETrapType.炸药桶)
                        {
                            display = false;
                        }
                    }
                    else if (mrp.resourceType == EResourceType.宝箱 && mrp.boxMaterial == EBoxMaterial.光点)
                    {
                        display = false;
                    }
                    if (display)
                    {
                        animator.SetInteger("EMotion", 2);
                    }
                }
                DisplayModel(display);
            }
        }

        protected override void OnUpdate()
        {
            if (bgmAudio)
            {
                checkBgmInterval += Time.deltaTime;
                // Checks twice a second rather than every frame; at 60 fps, about 30 frames pass
                // between checks. The sound is managed only while the model is active.
                if (checkBgmInterval > 0.5f)
                {
                    checkBgmInterval = 0f;
                    if (modelGo && modelGo.activeSelf)
                    {
                        if (bgmAudio.isPlaying)
                        {
                            // A playing sound pauses when the player loses control or the point
                            // leaves the camera view. A paused sound resumes only when both
                            // conditions hold again.
                            if (!FTConfig.IsPlayerControllable || !GameFacade.GetCameraMgr().IsInView(transform.position))
                            {
                                bgmAudio.Pause();
                            }
                        }
                        else if (FTConfig.IsPlayerControllable && GameFacade.GetCameraMgr().IsInView(transform.position))
                        {
                            bgmAudio.UnPause();
                        }
                    }
                }
            }
        }

        #endregion 生命周期函数

        /// <summary>
        /// The icon goes to the offset of the model's CircleCollider2D when one exists, otherwise
        /// to the model origin. With addEvent false, no ObjectEvent is attached and null is
        /// returned.
        /// </summary>
        public override InteractiveEvent CreateInteractiveIcon(GameObject icon, bool addEvent = true)
        {
            Vector3 localPos = Vector3.zero;
            CircleCollider2D cc = modelGo.GetComponent<CircleCollider2D>();
            if (cc != null)
            {
                localPos = cc.offset;
            }
            icon.SetActive(true);
            icon.transform.SetParent(modelGo.transform);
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

        /// <summary>
        /// Attack path. Powder barrels explode and are marked interacted at once. Other points
        /// react only when allowBroken is set, and then the gate checks below decide whether this
        /// hit breaks the point.
        /// </summary>
        public override void BeATK(BeAttackParam beAttackParam)
        {
            if (this.resourcePoint != null)
            {
                MapResourcePoint mrp = resourcePoint.resourcePointData;
                if (mrp.resourceType == EResourceType.陷阱 && mrp.trapType == ETrapType.炸药桶)
                {
                    ((BoomBarrelResource)resourcePoint).Explode(beAttackParam.attacker);
                    sceneProxy.saveData.UpdateResourceStatus(MapMgr.nowMapId, CharacterId, EResourceStatus.已交互, true);
                }
                else if (mrp.allowBroken)
                {
                    bool allowflag = true;
                    Vector3 charPos = transform.position;
                    if (mrp.brokenMaterial == EBrokenMaterial.关卡1_7门 && beAttackParam.attacker != null && beAttackParam.attacker.CharacterId != 3206)
                    {
                        //关卡1_7门只能被托莉打破,但是怪物可以攻击到它
                        allowflag = false;
                    }
                    // At most one of these calls matches the point's material. For 酒桶群 and
                    // 陆珊瑚大石头散, the point breaks only on the third counted hit (see
                    // HandleBeAttackedEffect).
                    HandleBeAttackedEffect(EBrokenMaterial.酒桶群, 3, ref allowflag);
                    HandleBeAttackedEffect(EBrokenMaterial.陆珊瑚大石头散, 3, ref allowflag);

                    if (allowflag)
                    {
                        // Delay before the drops appear: 0.5 seconds by default, 0.2 for water
                        // barrels, and 0.1 for oil barrels and haystacks.
                        float waitTime = 0.5f;
                        List<ItemData> dropItems = new List<ItemData>();
                        animator.SetInteger("EMotion", 1);
                        // Material drops and sounds come only from breakable points not yet
                        // interacted. An interacted breakable still plays the break animation on
                        // later hits but drops nothing, since the table drops below are skipped
                        // too.
                        if (mrp.resourceType == EResourceType.可破坏点 && sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, this.CharacterId) != EResourceStatus.已交互)
                        {
                            //上次破坏点时间
                            float curtime = Time.time;
                            bool breakableBox = false;
                            // The sound plays only if more than 0.1 seconds have passed since any
                            // point's last break sound; the drop switch below runs either way.
                            if (curtime - lastAudioTime > 0.1f)
                            {
                                lastAudioTime = curtime;
                                switch (mrp.brokenMaterial)
                                {
                                    case EBrokenMaterial.空木箱方:
                                    case EBrokenMaterial.空木箱圆顶:
                                    case EBrokenMaterial.空木箱叠:
                                    case EBrokenMaterial.空木箱尖顶:
                                    case EBrokenMaterial.木桶:
                                        Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(200u, 1.0f, false, EAudioType.音效);
                                        break;
                                    case EBrokenMaterial.水桶:
                                    case EBrokenMaterial.酒桶群:
                                        Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(299u, 1.0f, false, EAudioType.音效);
                                        break;
                                    default:
                                        Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(298u, 1.0f, false, EAudioType.音效);
                                        break;
                                }
                            }
                            switch (mrp.brokenMaterial)
                            {
                                case EBrokenMaterial.空木箱方:
                                    breakableBox = true;
                                    dropItems.Add(new ItemData(999u, 10, EItemType.金币));
                                    break;
                                case EBrokenMaterial.空木箱叠:
                                    breakableBox = true;
                                    dropItems.Add(new ItemData(41, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.空木箱圆顶:
                                    breakableBox = true;
                                    dropItems.Add(new ItemData(104, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.空木箱尖顶:
                                    breakableBox = true;
                                    dropItems.Add(new ItemData(106, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.酒桶群:
                                    ItemData wineBarrelDrop;
                                    // Random.Range with int bounds returns 0 to 99, so '>= 70'
                                    // gives a 30% chance for the first item and 70% for the
                                    // second. The same pattern gives 50% for the 木桶 ingredient,
                                    // 10% for the first water item, 20% for the first oil item,
                                    // 50% for the small stone and 40% for the first swamp-tree
                                    // item.
                                    if (Random.Range(0, 100) >= 70)
                                    {
                                        wineBarrelDrop = new ItemData(143, 1, EItemType.材料);
                                    }
                                    else
                                    {
                                        wineBarrelDrop = new ItemData(144, 1, EItemType.材料);
                                    }
                                    dropItems.Add(wineBarrelDrop);
                                    break;
                                case EBrokenMaterial.木桶:
                                    //50%概率获得1个随机厨具
                                    if (Random.Range(0, 100) >= 50)
                                    {
                                        // Each of the nine ingredients has an equal chance, since
                                        // the index range excludes chuJu.Length.
                                        EItemId[] chuJu = { EItemId.生栗子, EItemId.蜜浆, EItemId.海盐, EItemId.豌豆, EItemId.白糖, EItemId.蛋, EItemId.黄油, EItemId.奶油, EItemId.面粉 };
                                        var itemD = new ItemData((uint)chuJu[Random.Range(0, chuJu.Length)], 1, EItemType.材料);

                                        dropItems.Add(itemD);
                                    }
                                    break;
                                case EBrokenMaterial.水桶:
                                    {
                                        waitTime = 0.2f;
                                        ItemData itemWater;
                                        if (Random.Range(0, 100) >= 90)
                                        {
                                            itemWater = new ItemData(59, 1, EItemType.材料);
                                        }
                                        else
                                        {
                                            itemWater = new ItemData(29, 1, EItemType.材料);
                                        }
                                        dropItems.Add(itemWater);
                                        break;
                                    }
                                // The oil barrel reuses a cached explosion object, parented to
                                // modelCenter at 0.6 scale.
                                case EBrokenMaterial.油桶:
                                    //爆炸效果
                                    GameObject exLb = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeBucket;
                                    exLb.SetActive(true);
                                    exLb.transform.SetParent(modelCenter);
                                    exLb.transform.localPosition = Vector3.zero;
                                    exLb.transform.localScale = Vector3.one * 0.6f;
                                    waitTime = 0.1f;
                                    ItemData oilBarrelDrop;
                                    if (Random.Range(0, 100) >= 80)
                                    {
                                        oilBarrelDrop = new ItemData(42, 1, EItemType.材料);
                                    }
                                    else
                                    {
                                        oilBarrelDrop = new ItemData(43, 1, EItemType.材料);
                                    }
                                    dropItems.Add(oilBarrelDrop);
                                    break;
                                case EBrokenMaterial.干草堆尖顶:
                                    SetBurnFlame(2);
                                    waitTime = 0.1f;
                                    dropItems.Add(new ItemData(103, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.干草堆平顶竖:
                                    SetBurnFlame(1.5f);
                                    waitTime = 0.1f;
                                    dropItems.Add(new ItemData(136, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.干草堆平顶横:
                                    SetBurnFlame(1.5f);
                                    waitTime = 0.1f;
                                    dropItems.Add(new ItemData(136, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.陆珊瑚小石头:
                                    ItemData smallStoneDrop;
                                    if (Random.Range(0, 100) >= 50)
                                    {
                                        smallStoneDrop = new ItemData(70, 1, EItemType.材料);
                                    }
                                    else
                                    {
                                        smallStoneDrop = new ItemData(43, 1, EItemType.材料);
                                    }
                                    dropItems.Add(smallStoneDrop);
                                    break;
                                case EBrokenMaterial.陆珊瑚大石头散:
                                    ItemData bigStoneDrop;
                                    if (Random.Range(0, 100) >= 70)
                                    {
                                        bigStoneDrop = new ItemData(81, 1, EItemType.材料);
                                    }
                                    else
                                    {
                                        bigStoneDrop = new ItemData(43, 1, EItemType.材料);
                                    }
                                    dropItems.Add(bigStoneDrop);
                                    break;
                                case EBrokenMaterial.红杉林树:
                                    dropItems.Add(new ItemData(125, 1, EItemType.消耗));
                                    break;
                                case EBrokenMaterial.沼泽泡:
                                    dropItems.Add(new ItemData(131, 1, EItemType.消耗));
                                    break;
                                case EBrokenMaterial.蜘蛛网:
                                    dropItems.Add(new ItemData(130, 1, EItemType.材料));
                                    break;
                                case EBrokenMaterial.沼泽树:
                                    ItemData swampTreeDrop;
                                    if (Random.Range(0, 100) >= 60)
                                    {
                                        swampTreeDrop = new ItemData(130, 1, EItemType.材料);
                                    }
                                    else
                                    {
                                        swampTreeDrop = new ItemData(108, 1, EItemType.材料);
                                    }
                                    dropItems.Add(swampTreeDrop);
                                    break;
                            }
                            // Only the four empty-crate types count toward the achievement, and
                            // the achievement call repeats on every break from the 30th onward.
                            if (breakableBox)
                            {
                                ++sceneProxy.OpenData.brokenBoxCount;
                                if (sceneProxy.OpenData.brokenBoxCount >= 30)
                                {
                                    SaveService.UpdateAchievement(EAchievement.打破30个箱子);
                                }
                            }
                        }
                        // Table-configured drops from dropConfigs are rolled only while the point
                        // is not yet interacted. The status is still unset at this point, because
                        // the save at the end of this block comes after.
                        List<ItemData> kvItemList = sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, this.CharacterId) != EResourceStatus.已交互 ? GameFacade.GetBagMgr().GetItemDrop(resourcePoint.resourcePointData.dropConfigs) : null;
                        if (kvItemList != null)
                        {
                            dropItems.AddRange(kvItemList);
                        }
                        if (dropItems.Count > 0)
                        {
                            // Drops default to landing 0.01 below the point. With an attacker, the
                            // landing spot moves 0.5 units toward the attacker unless a 0.1-radius
                            // cast on the Map layer at the default spot reports a block.
                            var startPos = charPos;
                            var targetPos = charPos + new Vector3(0, -0.01f, 0);
                            if (beAttackParam.attacker)
                            {
                                var dir = (beAttackParam.attacker.transform.position - charPos).normalized;
                                var backPos = charPos + dir * 0.5f;
                                bool blocked = FTGraphic.CastCircleBlock(this, targetPos, 0.1f, new string[] { "Map" });
                                if (!blocked)
                                {
                                    targetPos = backPos;
                                }
                            }
                            StartCoroutine(DropItem(startPos, targetPos, dropItems, waitTime));
                        }
                        // Marking the point interacted after any allowed hit is what makes later
                        // hits skip both drop sources above.
                        sceneProxy.saveData.UpdateResourceStatus(MapMgr.nowMapId, CharacterId, EResourceStatus.已交互, true);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the cached flame object under modelHead at the given scale: 2 for the pointed
        /// haystack and 1.5 for the flat ones.
        /// </summary>
        private void SetBurnFlame(float scale)
        {
            var burnFlame = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.BurnFlame;
            burnFlame.SetActive(true);
            burnFlame.transform.SetParent(modelHead);
            burnFlame.transform.localPosition = Vector3.zero;
            burnFlame.transform.localScale = Vector3.one * scale;
        }

        /// <summary>
        /// Uses WaitForSeconds, so the delay follows scaled game time before the bag manager spawns
        /// the items.
        /// </summary>
        private IEnumerator DropItem(Vector3 dropStartPos, Vector3 dropTargetPos, List<ItemData> dropItems, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            GameFacade.GetBagMgr().DropItems(dropItems, dropStartPos, dropTargetPos);
        }

        /// <summary>
        /// Editor marker: a small green sphere at the point's posOffset, drawn only once a
        /// ResourcePoint is attached.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (resourcePoint != null)
            {
                Gizmos.color = Color.green;
                Vector3 posOffset = resourcePoint.resourcePointData.posOffset.V2;
                Gizmos.DrawSphere(transform.position + new SVector3(posOffset).V3, 0.1f);
            }
        }

        /// <summary>
        /// One counter per resource point, shared by both multi-hit materials.
        /// </summary>
        private int canBeAttackedCount = 0;

        /// <summary>
        /// Gate for multi-hit breakables. For a matching, not yet interacted point, it denies the
        /// break unless the child BeAttackedEffect is disabled; in that case it enables the effect,
        /// counts the hit and allows the break once the count reaches attackCount. Example with 3:
        /// the hits that find the effect disabled raise the count to 1, 2 and 3, and only the third
        /// allows the break. Hits that land while the effect is still enabled count nothing.
        /// </summary>
        private bool HandleBeAttackedEffect(EBrokenMaterial objEtype, int attackCount, ref bool allowflag)
        {
            if (resourcePointData.brokenMaterial == objEtype && sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, this.CharacterId) != EResourceStatus.已交互)
            {
                allowflag = false;
                var controller = GetComponentInChildren<BeAttackedEffect>();
                if (controller.enabled == false)
                {
                    controller.enabled = true;
                    canBeAttackedCount++;
                    allowflag = canBeAttackedCount >= attackCount;
                }
            }

            return allowflag;
        }
    }
}
