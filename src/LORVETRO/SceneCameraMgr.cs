/*
 * Drives the scene's camera rig. It locates the main, role, effect and invert cameras plus a
 * Cinemachine virtual camera by name, toggles post-processing filters on them, and positions the
 * virtual camera on each LateUpdate. Positioning has two modes chosen by moveType: scripted motion
 * from the Move* methods, which advances by a velocity for a set time, or tracking of the
 * controlled player, clamped to bounds that ResetCameraRange derives from the map size. SetBind
 * hands tracking to Cinemachine's Follow, and HandleHero takes it back when the followed transform
 * is the player's. Timed fades run on looping TimerService timers that remove themselves when
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using Kino;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// MoveVect3 (units per second), costTime and now (seconds) and moveFlag form the scripted-move
    /// state. The Move* methods write it and HandleMove reads it; SetCameraPos also sets moveFlag,
    /// and HandleHero clears it once the camera settles.
    /// </summary>
    public class SceneCameraMgr:SubMgr
    {
        /// <summary>
        /// 移动的向量
        /// </summary>
        public Vector3 MoveVect3 = Vector3.zero;
        /// <summary>
        /// 摄像机移动类型
        /// </summary>
        public ECameraMoveType moveType;
        /// <summary>
        /// 移动花费时间
        /// </summary>
        public float costTime;
        /// <summary>
        /// 移动已经花费了多长时间
        /// </summary>
        public float now;
        /// <summary>
        /// 是否要刷新每帧的摄像机位置
        /// </summary>
        public bool moveFlag;

        /// <summary>
        /// 主摄像机
        /// </summary>
        public Camera mainCamera;

        /// <summary>
        /// 角色摄像机
        /// </summary>
        public Camera roleCamera;

        /// <summary>
        /// 特效摄像机
        /// </summary>
        public Camera fxCamera;

        /// <summary>
        /// 摄像机
        /// </summary>
        public Transform cinemachineTrans;

        /// <summary>
        /// 用于时停时的渲染
        /// </summary>
        public GameObject timeStopGo;

        /// <summary>
        /// 摄像机中的部件
        /// </summary>
        public CinemachineVirtualCamera cinemachineVirtualCamera;

        /// <summary>
        /// 用于主摄像机动态效果
        /// </summary>
        private float minStretchRate;
        
        /// <summary>
        /// 主摄像机
        /// </summary>
        public Transform mainCameraTrans;

        /// <summary>
        /// 三层背景图片 只有该场景会用到
        /// </summary>
        public Transform[] scene;

        /// <summary>
        /// 摄像机跟随那个角色
        /// </summary>
        public Transform following;

        /// <summary>
        /// 摄像机距离人物的Z轴距离
        /// </summary>
        private float DisFromcharacterZ;

        /// <summary>
        /// 摄像机 内置的特效组件
        /// </summary>
        private ShadowOnRolePostEffect shadowOnRolePostEffect;
        private OutlinePostEffect outlinePostEffect;
        private Bloom bloom;

        /// <summary>
        /// blurMovie is taken from fxCamera in Awake. wideScreenH, wideScreenCircle and filmColor
        /// stay null until their Open method adds them to roleCamera.
        /// </summary>
        private CameraFilterPack_Blur_Movie blurMovie;
        private CameraFilterPack_TV_WideScreenHorizontal wideScreenH;
        private CameraFilterPack_TV_WideScreenCircle wideScreenCircle;
        private CameraFilterPack_Film_ColorPerfection filmColor;
        /// <summary>
        /// Holds one component per effect kind added by OpenEffect. CloseEffect destroys the
        /// component and drops its key, so a later OpenEffect builds a fresh component with its
        /// start-up settings.
        /// </summary>
        private Dictionary<ECameraEffect,Component> effectCompDic=new Dictionary<ECameraEffect, Component>();
        private CameraFilterPack_AAA_Blood_Hit bloodHit;
        private CameraFilterPack_Color_RGB colorFilter;
        private CameraFilterPack_Color_Invert color_Invert;
        /// <summary>
        /// comic is fetched lazily from the invert camera by OpenComic, and brightSaturation is
        /// created by OpenSaturation. Either may still be null, hence the checks before each use.
        /// </summary>
        private CameraBlackWhite comic;
        private CameraFilterPack_Color_BrightContrastSaturation brightSaturation;

        /// <summary>
        /// 反色摄像机效果
        /// </summary>
        private OutlinePostEffect invertOutlinePostEffect;

        /// <summary>
        /// The 'InvertCamera' child under the time-stop object. Awake adds a Camera there if none
        /// exists, and ResetCameraRange keeps its size matched with the other cameras.
        /// </summary>
        public Transform invertCameraTrans;
        public Camera invertCamera;
        /// <summary>
        /// 记录当前特效列表
        /// </summary>
        public List<CameraOperation> currentOperationList=new List<CameraOperation>();

        public override void Awake()
        {
            base.Awake();
            // Every reference is found by object name, so the scene needs 'AllCamera' with
            // children 'Camera', 'TimeStop' and 'Cinemachine', and 'Camera' needs 'RoleCamera' and
            // 'EffectCamera'. GameObject.Find returns null when 'AllCamera' is absent, which makes
            // this line throw.
            Transform cameraTrans = GameObject.Find("AllCamera").transform;
            mainCameraTrans = FTHelper.FindChildNode(cameraTrans.gameObject,"Camera");
            mainCamera = mainCameraTrans.GetComponent<Camera>();
            roleCamera = FTHelper.FindChildNodeComponent<Camera>(mainCameraTrans.gameObject, "RoleCamera");
            fxCamera = FTHelper.FindChildNodeComponent<Camera>(mainCameraTrans.gameObject, "EffectCamera");
            timeStopGo = FTHelper.FindChildNode(cameraTrans.gameObject, "TimeStop").gameObject;
            cinemachineTrans = FTHelper.FindChildNode(cameraTrans.gameObject, "Cinemachine");
            cinemachineVirtualCamera = cinemachineTrans.GetComponent<CinemachineVirtualCamera>();
            outlinePostEffect = mainCamera.GetComponent<OutlinePostEffect>();
            shadowOnRolePostEffect = roleCamera.GetComponent<ShadowOnRolePostEffect>();
            bloom = roleCamera.GetComponent<Bloom>();
            // The invert camera sits under the time-stop object, so it renders only while
            // OpenTimeStop has that object active.
            invertCameraTrans = FTHelper.FindChildNode(timeStopGo, "InvertCamera");
            invertCamera = invertCameraTrans.GetOrAddComponent<Camera>();
            blurMovie = fxCamera.transform.GetComponent<CameraFilterPack_Blur_Movie>();
        }

        /// <summary>
        /// Scripted moves own the camera while moveType is Move; any other value falls back to
        /// player tracking. Within this class, moveType leaves Move only through SetBind or
        /// SetUnBind, so a finished scripted move holds its final position until one of them runs.
        /// </summary>
        public override void LateUpdate()
        {
            if (moveType == ECameraMoveType.Move)
            {
                HandleMove();
            }
            else
            {
                HandleHero();
            }
        }
        
        /// <summary>
        /// 特效配置
        /// </summary>

        public void CloseMapEffect()
        {
            // Turns off the filters that map setup can enable. The screen-circle, film-color and
            // saturation closers each tolerate a filter that was never created.
            CloseScreenCircle();
            CloseFilmColor();
            CloseSaturation();
            CloseShadow();
        }
        
        /// <summary>
        /// 影子
        /// </summary>
        public void OpenShadow()
        {
            shadowOnRolePostEffect.enabled=true;
        }
        public void CloseShadow()
        {
            shadowOnRolePostEffect.enabled=false;
        }

        /// <summary>
        /// 控制时停
        /// </summary>
        public void OpenTimeStop()
        {
            // Activating the time-stop object brings up the invert camera with its comic filter,
            // and the brightness filter is switched off meanwhile. CloseTimeStop undoes these
            // steps in reverse order and turns brightSaturation back on whenever that component
            // exists.
            timeStopGo.SetActive(true);
            OpenComic();
            if (brightSaturation) brightSaturation.enabled = false;
        }
        public void CloseTimeStop()
        {
            if (brightSaturation) brightSaturation.enabled = true;
            CloseComic();
            timeStopGo.SetActive(false);
        }
        private void OpenComic()
        {
            // Cached after the first lookup. The component must already sit on the invert camera,
            // because it is fetched here rather than added.
            if (comic==null)
            {
                comic = invertCameraTrans.GetComponent<CameraBlackWhite>();
            }
            comic.enabled = true;
            // These defaults apply to any map not matched below. For example, an outdoor town or
            // island map at night gets dot size 0 and smooth end 0.1, or 0.05 on 墓地战斗场景; by day
            // its smooth end becomes 1.
            float _dotSize=0.25f;
            float _smoothEnd=0.6f;
            if (FTHelper.IsTownOutdoor(MapMgr.nowMapId) || FTHelper.IsIsland(MapMgr.nowMapId)
            )
            {
                _dotSize = 0;
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    if (MapMgr.nowMapId==EGameMap.墓地战斗场景)
                    {
                        _smoothEnd = 0.05f;
                    }
                    else
                    {
                        _smoothEnd = 0.1f;    
                    }
                }
                else
                {
                    _smoothEnd = 1f;
                }
            }
            else if (FTHelper.IsTownIndoor(MapMgr.nowMapId))
            {
                // Indoor maps keep smooth end 0.6, and only 工坊二楼 keeps the 0.25 dot size.
                if (MapMgr.nowMapId==EGameMap.工坊二楼)
                {
                    _dotSize = 0.25f;
                }
                else
                {
                    _dotSize = 0f;    
                }
            }
            else if (FTHelper.IsLuShanHu(MapMgr.nowMapId))
            {
                _dotSize = 0f;
                // Only night changes the smooth end here; by day it stays at 0.6.
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    _smoothEnd = 0.05f;    
                }
            }
            else if (FTHelper.IsHongShanLin(MapMgr.nowMapId))
            {
                _dotSize=0;
                _smoothEnd = 0.15f;
            }
            else if(FTHelper.IsSwamp(MapMgr.nowMapId)||
                    FTHelper.IsSnowMountainTower(MapMgr.nowMapId))
            {
                _dotSize=0;
                _smoothEnd = 0.1f;
            }
            else if(FTHelper.IsBambooForest(MapMgr.nowMapId))
            {
                _dotSize=0;
                if (MapMgr.nowMapId==EGameMap.Boss关卡竹林)
                {
                    _smoothEnd = 1f;    
                }
                else
                {
                    _smoothEnd = 0.4f;    
                }
            }
            else if (FTHelper.IsPassage(MapMgr.nowMapId))
            {
                // Passages only drop the dots and keep smooth end 0.6.
                _dotSize=0;
            }
            // Both values are written on every call, so settings from a previous map never carry
            // over.
            comic.DotSize = _dotSize;
            comic._SmoothEnd = _smoothEnd;
        }
        private void CloseComic()
        {
            if (comic!=null)
            {
                comic.enabled = false;
            }
        }

        public void OpenSaturation(float brightness, float saturation, float contrast)
        {
            // Reuses the single component on fxCamera and overwrites its three values.
            // CloseSaturation only disables it, so the component and its values persist for the
            // next time-stop or open.
            brightSaturation = fxCamera.transform.GetOrAddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
            brightSaturation.Brightness = brightness;
            brightSaturation.Saturation = saturation;
            brightSaturation.Contrast = contrast;
            brightSaturation.enabled = true;
        }

        public void CloseSaturation()
        {
            if (brightSaturation) brightSaturation.enabled = false;
        }
        
        
        /// <summary>
        /// 打开图画边框特效
        /// </summary>
        /// <param name="size"></param>
        /// <param name="smooth"></param>
        public void OpenScreenCircle(float size,float smooth)
        {
            // Same reuse pattern as saturation: one component on roleCamera, resized and
            // re-enabled on each call.
            wideScreenCircle=roleCamera.transform.GetOrAddComponent<CameraFilterPack_TV_WideScreenCircle>();
            wideScreenCircle.Size = size;
            wideScreenCircle.Smooth = smooth;
            wideScreenCircle.enabled = true;
        }

        public void CloseScreenCircle()
        {
            if (wideScreenCircle!=null)
            {
                wideScreenCircle.enabled = false;
            }
        }

        public void OpenBlur()
        {
            // Toggles the blur component found on fxCamera in Awake; nothing is added here, so
            // that component must exist.
            blurMovie.enabled = true;
        }
        public void CloseBlur()
        {
            blurMovie.enabled = false;
        }

        public void OpenFilmColor()
        {
            // Gamma 0.45 is set only when the component is first created; later calls just
            // re-enable the cached one.
            if (filmColor==null)
            {
                filmColor = roleCamera.transform.GetOrAddComponent<CameraFilterPack_Film_ColorPerfection>();
                filmColor.Gamma = 0.45f;
            }
            filmColor.enabled = true;
        }
        public void CloseFilmColor()
        {
            if (filmColor!=null)
            {
                filmColor.enabled = false;
            }
        }
        
        /// <summary>
        /// 激活摄像机特效
        /// </summary>
        /// <param name="cameraOperation"></param>
		public void OpenEffect(CameraOperation cameraOperation)
        {
            // Every call appends, even for an effect that is already active. The list can
            // therefore hold duplicates until CloseEffect removes all entries of that kind.
            currentOperationList.Add(cameraOperation);
            ECameraEffect cameraEffect = cameraOperation.cameraEffect;
            switch (cameraEffect)
            {
                case ECameraEffect.Blur_bloom:
                {
                    CameraFilterPack_Blur_Bloom camerafilterPack_Blur_Bloom = null;
                    // Amount and Glow are set only at creation. Opening an active bloom again
                    // reuses the stored component and leaves its settings unchanged.
                    if (!effectCompDic.ContainsKey(cameraEffect))
                    {
                        camerafilterPack_Blur_Bloom = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_Bloom>();
                        camerafilterPack_Blur_Bloom.Amount = 1.5f;
                        camerafilterPack_Blur_Bloom.Glow = 0.4f;
                        effectCompDic.Add(cameraEffect, camerafilterPack_Blur_Bloom);
                    }
                    else
                    {
                        camerafilterPack_Blur_Bloom= (CameraFilterPack_Blur_Bloom) effectCompDic[cameraEffect];
                    }
                    return;
                }

                case ECameraEffect.Blur_movie:
                {
                    CameraFilterPack_Blur_Movie camerafilterPack_Blur_Movie = null;
                    if (!effectCompDic.ContainsKey(cameraEffect))
                    {
                        // The component is created with Factor 400 and FastFilter 1, and only its
                        // Radius changes afterwards, through the fade below.
                        camerafilterPack_Blur_Movie = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_Movie>();
                        camerafilterPack_Blur_Movie.Factor = 400f;
                        camerafilterPack_Blur_Movie.FastFilter = 1;
                        effectCompDic.Add(cameraEffect, camerafilterPack_Blur_Movie);
                    }
                    else
                    {
                        camerafilterPack_Blur_Movie= (CameraFilterPack_Blur_Movie) effectCompDic[cameraEffect];
                    }
                    // Both fade ends are clamped to 0..1000 before the ramp starts; for example,
                    // fadeLeft -50 becomes 0.
                    if (cameraOperation.fadeLeft<0)
                    {
                        cameraOperation.fadeLeft = 0;
                    }

                    if (cameraOperation.fadeLeft>1000)
                    {
                        cameraOperation.fadeLeft = 1000;
                    }
                    if (cameraOperation.fadeRight<0)
                    {
                        cameraOperation.fadeRight = 0;
                    }

                    if (cameraOperation.fadeRight>1000)
                    {
                        cameraOperation.fadeRight = 1000;
                    }

                    // Radius steps from fadeLeft toward fadeRight by 100 every 0.1 s. With
                    // fadeLeft 0 and fadeRight 300, four ticks set 0, 100, 200 and 300; the fifth
                    // sees 400 > 300 and removes the timer. A span that is not a multiple of 100
                    // stops short, so 0 to 250 ends at 200. Equal ends pick a step of -100, so the
                    // radius is set once and the timer stops on the next tick.
                    float fadeCount= cameraOperation.fadeLeft;
                    float fadeInterval = (cameraOperation.fadeLeft < cameraOperation.fadeRight) ? 100 : (-100);
                    Timer fadeTimer = SingletonMonoBehaviour<TimerService>.Instance.GenerateTimer(0.1f);
                    fadeTimer.tick += () =>
                    {
                        if (fadeInterval>0&&fadeCount> cameraOperation.fadeRight||
                            fadeInterval<0&&fadeCount< cameraOperation.fadeRight){
                            SingletonMonoBehaviour<TimerService>.Instance.RemoveTimer(fadeTimer);
                            return;
                        }
                        camerafilterPack_Blur_Movie.Radius = fadeCount;
                        fadeCount += fadeInterval;
                    };
                    fadeTimer.Isloop=true;
                    fadeTimer.Run();
                    return;
                }

                case ECameraEffect.Atmosphere_rain:
                {
                    CameraFilterPack_Atmosphere_Rain camerafilterPack_Atmosphere_Rain = null;
                    if (!effectCompDic.ContainsKey(cameraEffect))
                    {
                        camerafilterPack_Atmosphere_Rain =
                            fxCamera.gameObject.AddComponent<CameraFilterPack_Atmosphere_Rain>();
                        // Intensity and speed come from the operation only when the component is
                        // created. Reopening an active rain keeps the first values.
                        camerafilterPack_Atmosphere_Rain.Intensity = cameraOperation.rainIntensity;
                        camerafilterPack_Atmosphere_Rain.Fade = 0.54f;
                        camerafilterPack_Atmosphere_Rain.DirectionX = 0.095f;
                        camerafilterPack_Atmosphere_Rain.Size = 1.3f;
                        camerafilterPack_Atmosphere_Rain.Speed = cameraOperation.rainSpeed;
                        camerafilterPack_Atmosphere_Rain.Distortion = 0.043f;
                        camerafilterPack_Atmosphere_Rain.StormFlashOnOff = 0f;
                        effectCompDic.Add(cameraEffect, camerafilterPack_Atmosphere_Rain);
                    }
                    else
                    {
                        camerafilterPack_Atmosphere_Rain = (CameraFilterPack_Atmosphere_Rain)effectCompDic[cameraEffect];
                    }
                    return;
                }

                case ECameraEffect.Earthquake:
                {
                    CameraFilterPack_FX_EarthQuake camerafilterPack_FX_EarthQuake = null;
                    if (!effectCompDic.ContainsKey(cameraEffect))
                    {
                        camerafilterPack_FX_EarthQuake = fxCamera.gameObject.AddComponent<CameraFilterPack_FX_EarthQuake>();
                        camerafilterPack_FX_EarthQuake.X = 0.03f;
                        camerafilterPack_FX_EarthQuake.Y = 0.03f;
                        effectCompDic.Add(cameraEffect, camerafilterPack_FX_EarthQuake);
                    }
                    else
                    {
                        camerafilterPack_FX_EarthQuake = (CameraFilterPack_FX_EarthQuake)effectCompDic[cameraEffect];
                    }
                    return;
                }

                default:
                {
                    // The remaining effects are added with the filter's own default settings, and
                    // only when not already present. An effect kind missing from this inner switch
                    // gets no component but is still recorded in currentOperationList.
                    if (!effectCompDic.ContainsKey(cameraEffect))
                    {
                        switch (cameraEffect)
                        {
                            case ECameraEffect.Blood:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_AAA_Blood>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Blood_hit:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_AAA_Blood_Hit>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Waterdrop:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_AAA_WaterDrop>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Blurhole:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_BlurHole>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Blur_blurry:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_Blurry>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Blur_noise:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_Noise>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Blur_steam:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Blur_Steam>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Broken_screen:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Broken_Screen>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Classic:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Classic_ThermalVision>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Film_grain:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Film_Grain>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Drawing_cellshading:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Drawing_CellShading>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.FX_spot:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_FX_Spot>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.FX_glitch1:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_FX_Glitch1>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Newglitch3:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_NewGlitch3>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Glow_glow_color:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_Glow_Glow_Color>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Tv_50s:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_TV_50>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Tv_80s:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_TV_80>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            case ECameraEffect.Tv_chromatical:
                            {
                                var c = fxCamera.gameObject.AddComponent<CameraFilterPack_TV_Chromatical>();
                                effectCompDic.Add(cameraEffect, c);
                            }
                                break;
                            
                        }
                    }

                    break;
                }
               
            }
        }
		
		
        /// <summary>
        /// 关闭摄像机特效
        /// </summary>
        /// <param name="cameraEffect"></param>
        public void CloseEffect(ECameraEffect cameraEffect)
        {
            // Destroying the component removes the filter from the camera, and dropping the key
            // lets OpenEffect rebuild it later.
            if (effectCompDic.ContainsKey(cameraEffect))
            {
                Object.Destroy(effectCompDic[cameraEffect]);
                effectCompDic.Remove(cameraEffect);
            }
            
            // The index steps back after each removal so that the element shifted into slot i is
            // checked too. As a result, every recorded operation with this effect is removed,
            // duplicates included.
            for (int i = 0; i < currentOperationList.Count; i++)
            {
                CameraOperation operation = currentOperationList[i];
                if (operation.cameraEffect==cameraEffect)
                {
                    currentOperationList.Remove(operation);
                    i--;
                }
            }
        }

        /// <summary>
        /// 变成扁平画面
        /// </summary>
        public void FlatView()
        {
            // Starts only when no widescreen bars exist. A repeat call, or a call made while
            // UnFlatView is still widening, does nothing.
            if (wideScreenH==null)
            {
                wideScreenH = roleCamera.gameObject.AddComponent<CameraFilterPack_TV_WideScreenHorizontal>();
                wideScreenH.Size = 0.8f;
                // Shrinks Size from 0.8 by 0.02 every 0.05 s and stops once it is at most 0.6,
                // which takes about ten ticks, or half a second.
                Timer timer = SingletonMonoBehaviour<TimerService>.Instance.GenerateTimer(0.05f);
                timer.tick += () =>
                {
                    wideScreenH.Size -= 0.02f;
                    if (wideScreenH.Size <=0.6f)
                    {
                        SingletonMonoBehaviour<TimerService>.Instance.RemoveTimer(timer);
                    }
                };
                timer.Isloop = true;
                timer.Run();
            }
        }
        /// <summary>
        /// 变成正常画面
        /// </summary>
        public void UnFlatView()
        {
            if (wideScreenH != null)
            {
                // Grows Size by 0.02 per 0.05 s tick. At 0.8 the timer stops, the component is
                // destroyed and the field is cleared, so the next FlatView starts over from
                // scratch.
                Timer timer = SingletonMonoBehaviour<TimerService>.Instance.GenerateTimer(0.05f);
                timer.tick += () =>
                {
                    wideScreenH.Size += 0.02f;
                    if (wideScreenH.Size >= 0.8f)
                    {
                        SingletonMonoBehaviour<TimerService>.Instance.RemoveTimer(timer);
                        Object.Destroy(wideScreenH);
                        wideScreenH = null;
                    }
                };
                timer.Isloop = true;
                timer.Run();
            }
        }
        /// <summary>
        /// 切换摄像机跟随目标
        /// </summary>
        /// <param name="characterId"></param>
        /// <param name="role"></param>
        public void SetBind(int characterId,RoleCharacter role=null)
        {
            // Without a role, one is looked up by id; if none is found, nothing changes.
            if (role == null)
            {
                role = GameFacade.GetMapMgr().FoundRole(characterId);
            }
            if (role)
            {
                // The coroutine runs on the role, so it stops if that role's object is disabled or
                // destroyed. Setting moveType to None ends any scripted move, and LateUpdate then
                // calls HandleHero, which leaves a Follow bound to anyone but the player alone.
                role.StartCoroutine(BindFollowOffset(role));
                cinemachineVirtualCamera.Follow = role.modelFollow;
                moveType = ECameraMoveType.None;
            }
        }

        /// <summary>
        /// 让摄像机跟随偏移平滑过渡
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        private IEnumerator BindFollowOffset(RoleCharacter role)
        {
            // First moves the follow point onto the camera's current spot (z forced to 0), then
            // eases its local offset to zero over 0.5 s. For example, an offset of (4,0,0) is
            // (2,0,0) at 0.25 s, so the camera glides to the role instead of jumping.
            Vector3 pos = cinemachineTrans.position;
            pos.z = 0f;
            role.modelFollow.position = pos;
            float timeCount = 0f;
            float timeMax = 0.5f;
            Vector3 followPos = role.modelFollow.localPosition;
            while (timeCount < timeMax)
            {
                role.modelFollow.localPosition = Vector3.Lerp(followPos, Vector3.zero, timeCount / timeMax);
                yield return null;
                timeCount += Time.deltaTime;
            }

            // The last loop pass used a fraction below 1, so the offset is set exactly to zero
            // here.
            role.modelFollow.localPosition = Vector3.zero;
        }
        
        /// <summary>
        /// 解绑定并离开控制
        /// </summary>
        public void SetUnBind()
        {
            // Clearing Follow leaves the virtual camera where it is. With moveType None, the next
            // LateUpdate resumes HandleHero's eased tracking of the player.
            moveType = ECameraMoveType.None;
            cinemachineVirtualCamera.Follow = null;
        }
        
        /// <summary>
        /// 主摄像机方向视角下的范围内
        /// </summary>
        /// <param name="worldPos"></param>
        /// <returns></returns>
        public bool IsInView(Vector3 worldPos)
        {
            // A point behind a perspective camera can still project inside the 0..1 viewport
            // square, so the direction to the point must also have a positive dot product with the
            // camera's forward.
            Vector2 viewportPos = mainCamera.WorldToViewportPoint(worldPos);
            Vector3 dir = (worldPos - mainCameraTrans.position).normalized;
            if (Vector3.Dot(mainCameraTrans.forward, dir) > 0 &&
                viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 目标摄像机随机一个视角下的点
        /// </summary>
        /// <returns></returns>
        public Vector3 RadomWordPosInView()
        {
            // Viewport x and y are drawn from 0 to 0.9, so the top and right tenth of the view is
            // never chosen. FTConfig.mapZ is passed as the viewport z, which Unity reads as the
            // distance from the camera.
            Vector3 viewpoint = new Vector3(Random.Range(0f, 0.9f), Random.Range(0f, 0.9f), FTConfig.mapZ);
            return mainCamera.ViewportToWorldPoint(viewpoint);
        }
        
        /// <summary>
        /// Clamp bounds for the virtual camera's centre, set by ResetCameraRange. Until it runs
        /// they are all 0, so any clamped position lands on x=0, y=0.
        /// </summary>
        private float minX;
        private float maxX;
        private float minY;
        private float maxY;

        #region 摄像机与角色的相对位置
        private void HandleHero()
        {
            // Nothing moves while the map is invalid or either camera lock in FTConfig is set.
            if (!MapMgr.MapIsValid ||
                FTConfig.cameraTimeStopLock ||
                FTConfig.cameraLock)
            {
                return;
            }
            //获取角色位置
            Vector3? position = SingletonMonoBehaviour<PlayerService>.Instance.GetControllerPos();

            if (position == null)
            {
                return;
            }
            Vector3 charactorCameraPos = position.Value;

            // The target is clamped once here, which is why both SetCameraPos calls below skip the
            // limit check.
            Vector3 cameraPos = LimitCameraPos(charactorCameraPos);
            
            // If Cinemachine is following the controlled character's follow point, control returns
            // to this manual tracking with an instant snap. A Follow bound to any other transform
            // is left untouched.
            if (cinemachineVirtualCamera.Follow != null)
            {
                Transform characterFollowTrans = SingletonMonoBehaviour<PlayerService>.Instance.characterControlled.modelFollow;
                if ( cinemachineVirtualCamera.Follow == characterFollowTrans)
                {
                    SetUnBind();
                    SetCameraPos(cameraPos, false);
                }
            }
            //非绑定状态需要走过渡处理
            else
            {
                // Unbound tracking moves by deltaTime times the squared distance, so the camera
                // slows as it nears the target. For example, 2 units away (squared 4) with a 0.02
                // s frame moves 0.08. Once the squared distance is at most 0.01 (0.1 units), it
                // stops moving and clears moveFlag.
                Vector3 currentPos = cinemachineTrans.position;
                float dis = (cameraPos - currentPos).sqrMagnitude;
                if (dis>0.01f)
                {
                    Vector3 newPos = Vector3.MoveTowards(currentPos, cameraPos, Time.deltaTime*dis );
                    SetCameraPos(newPos, false);
                }
                else
                {
                    moveFlag = false;
                }
            }
        }

        #endregion

        #region 摄像机移动
        private void HandleMove()
        {
            // Each frame with moveFlag set adds deltaTime times MoveVect3 and writes the clamped
            // result, until the accumulated now reaches costTime. Clamping can halt the camera at
            // an edge while the time keeps running.
            if (moveFlag)
            {
                if (now < costTime)
                {
                    now += Time.deltaTime;
                    Vector3 moveDis = Time.deltaTime * MoveVect3;
                    Vector3 targerPos = cinemachineTrans.position + moveDis;
                    SetCameraPos(targerPos);
                }
                else
                {
                    moveFlag = false;
                }
            }
        }
        
        
        /// <summary>
        /// 移动特定速度持续时间后变回原样
        /// </summary>
        /// <param name="mov"> 速度向量</param>
        /// <param name="_costTime">持续时间</param>
        public void MoveBySpeed(Vector3 mov, float _costTime)
        {
            // mov is a velocity in units per second, so (3,0,0) for 2 s travels about 6 units.
            // Resetting now restarts the timing even mid-move. After costTime the camera holds
            // where it stopped while moveType stays Move.
            MoveVect3 = mov;
            costTime = _costTime;
            moveFlag = true;
            now = 0;
            moveType = ECameraMoveType.Move;
        }
        /// <summary>
        /// 移动特定距离保持位置
        /// </summary>
        /// <param name="mov">移动距离</param>
        /// <param name="_costTime">花费时间</param>
        public void MoveByDistance(Vector3 mov, float _costTime)
        {
            // Converts the distance to a per-second velocity. For example, (4,0,0) over 2 s gives
            // (2,0,0), which HandleMove applies until now reaches 2.
            MoveVect3 = mov / _costTime;
            costTime = _costTime;
            moveFlag = true;
            now = 0;
            moveType = ECameraMoveType.Move;
        }

        /// <summary>
        /// 移动到目标点保持位置
        /// </summary>
        /// <param name="targetPos">目标点</param>
        /// <param name="_costTime">花费时间</param>
        public void MoveByTarget(Vector3 targetPos, float _costTime)
        {
            if (_costTime > 0)
            {
                // The distance is measured from the virtual camera's current position. HandleMove
                // clamps each step, so a target outside the bounds ends at the edge.
                MoveVect3 = targetPos- cinemachineTrans.position;
                MoveByDistance(MoveVect3, _costTime);
            }
            else //直接瞬发位置偏移
            {
                // With no time, the clamped target is set at once. moveType Move keeps HandleHero
                // from pulling the camera back, and moveFlag is cleared after SetCameraPos sets
                // it, so HandleMove does nothing further.
                moveType = ECameraMoveType.Move;
                SetCameraPos(targetPos);
                moveFlag = false;
            }
        }
        #endregion

        #region 获取摄像机视野大小
        public void ResetCameraRange()
        {
            // Applies one orthographic size to the virtual camera's lens and to all four cameras.
            float _cameraSize = GetCameraSize();
            cinemachineVirtualCamera.m_Lens.OrthographicSize = _cameraSize;
            mainCamera.orthographicSize = _cameraSize;
            roleCamera.orthographicSize = _cameraSize;
            fxCamera.orthographicSize = _cameraSize;
            invertCamera.orthographicSize = _cameraSize;
            // Half the view's height equals the size, and half its width is the size times
            // FTConfig.screenRatioStandard. Insetting the map edges by these keeps the whole view
            // on the map. For example, size 5, ratio 1.78 and an x range of -20..20 give minX
            // -11.1 and maxX 11.1.
            float halfWidth = _cameraSize * FTConfig.screenRatioStandard;
            float halfHeight = _cameraSize;
            float[] rangeX = GameFacade.GetMapMgr().GetMapRangeX();
            float[] rangeY = GameFacade.GetMapMgr().GetMapRangeY();
            //原始范围
            minX = rangeX[0]+halfWidth;
            maxX = rangeX[1]-halfWidth;
            minY = rangeY[0]+halfHeight;
            maxY = rangeY[1]-halfHeight;
            // When the map is smaller than the view on an axis, the bounds cross. Both then
            // collapse to 0, pinning the camera to that axis's origin.
            if (maxX<minX)
            {
                maxX = minX = 0;
            }

            if (maxY<minY)
            {
                maxY = minY = 0;
            }

            //摄像机范围限制
            Vector2[] points=new Vector2[4];
            // The full map's corners, in bottom-left, top-left, top-right, bottom-right order,
            // become the trigger collider that bounds the Cinemachine confiner. The confiner's
            // path cache is invalidated so it does not keep a shape from an earlier map.
            points[0]=new Vector2(rangeX[0] , rangeY[0] );
            points[1]=new Vector2(rangeX[0] , rangeY[1] );
            points[2]=new Vector2(rangeX[1] , rangeY[1] );
            points[3]=new Vector2(rangeX[1] , rangeY[0] );
            CinemachineConfiner cinemachineConfiner = cinemachineTrans.GetComponent<CinemachineConfiner>();
            cinemachineConfiner.InvalidatePathCache();
            // The collider on the map's transform is reused, so a repeat call only replaces its
            // points.
            PolygonCollider2D cameraCollider= GameFacade.GetMapMgr().nowMapTrans.GetOrAddComponent<PolygonCollider2D>();
            cameraCollider.isTrigger = true;
            cameraCollider.points = points;
            cinemachineConfiner.m_BoundingShape2D = cameraCollider;
        }

        private float GetCameraSize()
        {
            // Both FTConfig values are read on each ResetCameraRange, so a change takes effect at
            // the next reset.
            return FTConfig.cameraSize+FTConfig.cameraSizeOffset;
        }
        
        public void SetCameraPos(Vector3 pos,bool checkLimit = true)
        {
            // moveFlag is set on every write. HandleMove needs it to keep stepping, and HandleHero
            // clears it once the camera settles.
            Vector3 cameraPos =pos;
            if (checkLimit)cameraPos = LimitCameraPos(pos);
            cinemachineTrans.position = cameraPos;
            moveFlag = true;

        }
        #endregion

        private Vector3 LimitCameraPos(Vector3 cameraPos)
        {
            // Clamps x and y independently and leaves z untouched. Because ResetCameraRange
            // collapses crossed bounds to 0, the minimum never exceeds the maximum here.
            if (cameraPos.x < minX)
            {
                cameraPos.x = minX;
            }
            else if (cameraPos.x > maxX)
            {
                cameraPos.x = maxX;
            }

            if (cameraPos.y < minY)
            {
                cameraPos.y = minY;
            }
            else if (cameraPos.y > maxY)
            {
                cameraPos.y = maxY;
            }

            return cameraPos;
        }
    }
}
