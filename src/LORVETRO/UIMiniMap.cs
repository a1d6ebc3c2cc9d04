/*
 * Shows a minimap by rendering the scene through a second camera into a render texture that a UI
 * texture displays, and opens the full map UI on click or touch-pad press. LoadMiniMap rebuilds
 * everything for the current map: it refreshes the labels, recreates the map prefab and camera,
 * stores a per-map camera depth in FTConfig.miniCameraZ, and then recomputes the clamp bounds.
 * Each frame, Update moves the camera over the hero at that depth and clamps it to those bounds.
 * The mediator drives DisplayMap, UpdateTimePeriod and LoadMiniMap from notifications.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using Stars;

namespace LORVETRO
{
	public class UIMiniMap : UIBase
	{
        private const int MapLength = 90;
        public Transform miniMapTrans { get; set; }
        private Transform mapCenter { get; set; }
        private Transform mapParent { get; set; }

		//迷你地图
		private Camera minimapCamera = null;
		private RenderTexture renderTexture = null;
		/// <summary>
		/// Set by DisplayMap; Update accepts touch-pad input to open the big map only while this is
		/// true.
		/// </summary>
		private bool displayFlag = false;

		public Shader maskShader = null;
		public Shader colorShader = null;

		/// <summary>
		/// Each step halves both render texture dimensions through a right shift, so 1 turns 1920
		/// into 960.
		/// </summary>
		[RangeAttribute(0, 10)]
		public int downSample = 1;  //下采样

		/// <summary>
		/// cityRate scales the UITexture that shows the render, while roomRate scales the
		/// instantiated map prefab root.
		/// </summary>
		private float cityRate = 0.4f;
		private float roomRate = 0.4f;

		[HeaderAttribute("MiniMap组件")]
		public UILabel mapName;
		public UILabel timePriod;

		private float mobileScale = 2;

		/// <summary>
		/// Fixed UI width of the minimap texture; CameraMap derives the height from the camera's
		/// aspect ratio.
		/// </summary>
		private int textureWidth = 960;

		//相机视野范围
		private float minX, maxX, minY, maxY, offsetBufferX, offsetBufferY;

		/// <summary>
		/// mapCenter must be found before RegisterMouseEvent and InstanceMap use it, and the map
		/// starts hidden until a display notification arrives.
		/// </summary>
		public override void Init(params object[] data)
		{
			useAlpha = false;
			mapCenter = FTHelper.FindChildNode (gameObject, "map/bg");
			mapParent = FTHelper.FindChildNode (gameObject,"map/mini");
			this.CurMediator = new UIMiniMapMediator(UIMiniMapMediator.NAME, this);
            base.Init(data);
			RegisterMouseEvent (mapCenter.gameObject);
			DisplayMap(false);
		}

		protected override void OnLanguageChanged(){
			base.OnLanguageChanged ();
			UpdateTimePeriod ();
            UpdateMapName();
		}

		/// <summary>
		/// In mobile mode the border is hidden, the scale node is enlarged by mobileScale, and its
		/// anchor is pushed left to an x offset of -260.
		/// </summary>
		protected override void InitHandheld(){
			base.InitHandheld ();
			if (FTConfig.MobileMode) {
				FTHelper.FindChildNode (gameObject, "panel/border").gameObject.SetActive (false);
				Transform tf = FTHelper.FindChildNode (gameObject, "scale");
				tf.localScale = Vector3.one * mobileScale;
				UIAnchor uiA = tf.GetComponent<UIAnchor>();
				Vector2 v2 = uiA.pixelOffset;
				v2.x = -260;
				uiA.pixelOffset = v2;
			}
		}

		/// <summary>
		/// A zero scale hides the map without deactivating it, so Update keeps moving the camera
		/// while the map is hidden.
		/// </summary>
		public void DisplayMap(bool flag){
			displayFlag = flag;
			if (flag) {
				transform.localScale = Vector3.one;
			} else {
				transform.localScale = Vector3.zero;
            }
		}

		/// <summary>
		/// 更新时间段显示
		/// </summary>
		public void UpdateTimePeriod(){
            // Any period other than the two handled leaves None, which is still passed to
            // localization.
            EUIText timeString = EUIText.None;
			switch (sceneProxy.CurrentTimePeriod){
			    case ETimePeriod.白天:
				timeString = EUIText.白天;
				break;
			    case ETimePeriod.夜晚:
				timeString = EUIText.夜晚;
				break;
			}
			timePriod.text = LocalizationService.GetUIText (timeString);
        }

        private void UpdateMapName()
        {
            MapTable mapData = TableService.GetMapTable((uint)MapMgr.nowMapId);
            mapName.text = LocalizationService.GetMapName(mapData);
        }

		/// <summary>
		/// 加载小地图
		/// </summary>
		public void LoadMiniMap(){
			// With no map loaded this returns first, leaving the previous camera, prefab and
			// bounds as they were.
			if (MapMgr.nowMapId == EGameMap.none) { return;}
			UpdateMapName();
			UpdateTimePeriod ();
			CameraMap (MapMgr.nowMapId);

			// Starts at -25, then a category check sets a base value, and the switch below
			// overrides it for specific maps whatever their category; maps missing from both keep
			// -25.
			int cameraZ = -25;
			if (FTHelper.IsTownIndoor (MapMgr.nowMapId)) {
				cameraZ = 0;
			} else if (FTHelper.IsUnderground (MapMgr.nowMapId)) {
				cameraZ = -14;
			} else if (FTHelper.IsGovernorResidence (MapMgr.nowMapId)) {
				cameraZ = -10;
			} else if (FTHelper.IsBambooForest (MapMgr.nowMapId)) {
				cameraZ = -10;
			} else if (FTHelper.IsLuShanHu (MapMgr.nowMapId)) {
				cameraZ = -12;
			} else if (FTHelper.IsHongShanLin (MapMgr.nowMapId)) {
				cameraZ = -16;
			} else if (FTHelper.IsSecretTunnel (MapMgr.nowMapId)) {
				cameraZ = -12;
			} else if (FTHelper.IsSwamp (MapMgr.nowMapId)) {
				cameraZ = -18;
			} else if (FTHelper.IsSnowMountainTower (MapMgr.nowMapId)) {
				cameraZ = -12;
			}
			switch (MapMgr.nowMapId) {
			    case EGameMap.广场战斗场景:
			    case EGameMap.酒馆战斗场景:
			    case EGameMap.红杉林关卡15:
			    case EGameMap.红杉林关卡18:
				cameraZ = -2;
				break;
			    case EGameMap.关卡1_10:
			    case EGameMap.关卡2_6:
			    case EGameMap.工坊:
			    case EGameMap.初始房间:
				cameraZ = -3;
				break;
			    case EGameMap.海滩:
			    case EGameMap.海滩战斗场景:
			    case EGameMap.港口战斗场景:
			    case EGameMap.悬崖底:
			    case EGameMap.总督府酒窖:
				cameraZ = -4;
				break;
			    case EGameMap.墓地:
			    case EGameMap.墓地战斗场景:
			    case EGameMap.岚烟街战斗场景:
			    case EGameMap.酒馆:
			    case EGameMap.陆珊瑚关卡14:
				cameraZ = -5;
				break;
			    case EGameMap.鬣狗公会二楼:
				cameraZ = -6;
				break;
			    case EGameMap.平民区战斗场景:
			    case EGameMap.诊所:
			    case EGameMap.羚羊侧室:
				cameraZ = -7;
				break;
			    case EGameMap.鬣狗公会一楼:
			    case EGameMap.鬣狗船头:
			    case EGameMap.红杉林关卡8:
			    case EGameMap.红杉林关卡9:
			    case EGameMap.红杉林关卡10:
			    case EGameMap.红杉林关卡11:
			    case EGameMap.红杉林关卡12:
			    case EGameMap.红杉林关卡19:
			    case EGameMap.红杉林关卡20:
				cameraZ = -8;
				break;
			    case EGameMap.关卡1_3:
			    case EGameMap.陆珊瑚关卡5:
			    case EGameMap.暗道关卡09:
				cameraZ = -10;
				break;
			    case EGameMap.Boss关卡总督府:
				cameraZ = -15;
				break;
			    case EGameMap.码头:
			    case EGameMap.羚羊大厅:
			    case EGameMap.羚羊大厅战斗场景:
			    case EGameMap.陆珊瑚关卡12:
				cameraZ = -16;
				break;
			    case EGameMap.星陨桥:
			    case EGameMap.羚羊街:
				cameraZ = -17;
				break;
			    case EGameMap.岚烟街:
			    case EGameMap.陆珊瑚关卡11:
			    case EGameMap.总督府关卡01:
				cameraZ = -18;
				break;
			    case EGameMap.总督花园:
			    case EGameMap.陆珊瑚关卡4:
				cameraZ = -19;
				break;
			    case EGameMap.政府街:
			    case EGameMap.海岛营地战斗场景:
			    case EGameMap.陆珊瑚关卡10:
				cameraZ = -20;
				break;
			    case EGameMap.陆珊瑚关卡2:
				cameraZ = -22;
				break;
			    case EGameMap.城镇广场:
				cameraZ = -32;
				break;
			    case EGameMap.下水道码头:
				cameraZ = -33;
				break;
			    case EGameMap.海岛营地:
				cameraZ = -43;
				break;
			}
			// Stored globally because Update and ResetCameraRange both read it, so
			// ResetCameraRange must run after this assignment.
			FTConfig.miniCameraZ = cameraZ;
			ResetCameraRange ();
		}

		/// <summary>
		/// The map prefab is rebuilt even when there is no main camera; in that case the method
		/// returns before any camera or texture setup.
		/// </summary>
		public void CameraMap(EGameMap mapid){
			InstanceMap (mapid);

			Camera mm = Camera.main;
			if (mm == null) {return;}

			// The previous minimap camera is destroyed first, so repeated loads never leave more
			// than one camera.
			if (minimapCamera != null) {
				DestroyImmediate (minimapCamera.gameObject);
			}

			GameObject go = new GameObject ("MinimapCam");
			minimapCamera = go.AddComponent<Camera> ();
			minimapCamera.transform.localPosition = Vector3.zero;
			minimapCamera.transform.localRotation = Quaternion.identity;
			minimapCamera.transform.localScale = Vector3.one;

			minimapCamera.farClipPlane = mm.farClipPlane;
			minimapCamera.nearClipPlane = mm.nearClipPlane;
			minimapCamera.fieldOfView = mm.fieldOfView;

			minimapCamera.backgroundColor = UnityEngine.Color.clear;
			minimapCamera.clearFlags = CameraClearFlags.SolidColor;
			// Renders only the two named layers.
			minimapCamera.cullingMask = (1 << LayerMask.NameToLayer ("Default")) | (1 << LayerMask.NameToLayer ("Addtional"));
			minimapCamera.depth = -99;

			MiniMapPostEffect mmp = minimapCamera.gameObject.AddComponent<MiniMapPostEffect>();
			mmp.shader = maskShader;
			mmp.colorShader = colorShader;

			// The texture is allocated once and reused on every later rebuild, sized from the
			// first camera's pixel size: 1920x1080 with downSample 1 gives 960x540.
			if (renderTexture == null) {
				renderTexture = RenderTexture.GetTemporary(minimapCamera.pixelWidth>>downSample, minimapCamera.pixelHeight >> downSample, 0);  //根据纹理大小*下采样比率
			}
			minimapCamera.targetTexture = renderTexture;

			UITexture uiT = miniMapTrans.GetComponent<UITexture> ();
		    uiT.mainTexture = renderTexture;
		    uiT.width = textureWidth;
		    // The float addition forces float division to keep the camera aspect: 960 * 1080 /
		    // 1920 = 540.
		    uiT.height = Mathf.RoundToInt(textureWidth * minimapCamera.pixelHeight / (minimapCamera.pixelWidth + 0f));
		    uiT.transform.localScale = Vector3.one * cityRate;
			uiT.depth = 1;
		}

		/// <summary>
		/// Clears the old prefab, then instantiates a new one under mapParent; CameraMap reads
		/// miniMapTrans from here for its UITexture, so this must run first.
		/// </summary>
		public void InstanceMap(EGameMap mapId){
			FTHelper.DestroyChildrenImmediate (mapParent);
			GameObject tgo = ResourceMgr.GetGameObject ("Prefabs\\小地图\\MiniMap.prefab", mapParent, null, true);
			miniMapTrans = tgo.transform;
			miniMapTrans.localScale = Vector3.one * roomRate;
			mapParent.localPosition = mapCenter.localPosition;
		}

		/// <summary>
		/// The camera follows the hero's x and y at the configured depth; with no hero it targets x
		/// and y of 0, and both cases are clamped.
		/// </summary>
		public void Update(){
			if (minimapCamera != null) {
				Vector3 endV3 = new Vector3 (0, 0, FTConfig.miniCameraZ);
				Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
				if (hero) {
					Vector3 v3 = hero.transform.position;
					endV3.x = v3.x;
					endV3.y = v3.y;
				}
				minimapCamera.transform.position = LimitPosition(endV3);

				if (MapMgr.MapIsValid && displayFlag && FTConfig.IsPlayerControllable) {
					if (HandleInput.GetTouchPadDown()) {
						UIClick (null);
					}
				}
			}
		}

		/// <summary>
		/// 重新计算摄像机的范围
		/// </summary>
		public void ResetCameraRange() {
			// Visible half-height is tan(fov/2) times the distance: with cameraDeg 60, mapZ 0 and
			// miniCameraZ -25 it is tan30°*25 ≈ 14.43, and on 16:9 the half-width is ≈ 25.66.
			float cameraDis = FTConfig.mapZ - FTConfig.miniCameraZ;
			Vector2 screenSize = FTHelper.GetScreenSize();
			float halfHeight = Mathf.Tan(FTConfig.cameraDeg * 0.5f * Mathf.Deg2Rad) * cameraDis;
			float halfWidth = halfHeight * screenSize.x / screenSize.y;
            var mapXRange = GameFacade.GetMapMgr().GetMapRangeX();
            var mapYRange = GameFacade.GetMapMgr().GetMapRangeY();
            // The map range shrinks by half the view on each side so the view edge never passes
            // the map edge.
            minX = mapXRange[0] + halfWidth;
            maxX = mapXRange[1] - halfWidth;
            minY = mapYRange[0] + halfHeight;
            maxY = mapYRange[1] - halfHeight;
			// When the map is smaller than the view on an axis, both bounds collapse to 0 and the
			// camera is pinned at 0 on that axis.
			if (maxX < minX) {
				maxX = minX = 0;
			}
			if (maxY < minY) {
				maxY = minY = 0;
			}
			offsetBufferX = (maxX - minX) * 0.1f;
			offsetBufferY = (maxY - minY) * 0.1f;
		}

		/// <summary>
		/// 限制摄像机位置在地图范围内(有缓冲区)
		/// </summary>
		/// <param name="cameraPos"></param>
		/// <returns></returns>
		private Vector3 LimitPosition(Vector3 cameraPos) {
            float x = cameraPos.x;
            float y = cameraPos.y;
            // The buffer only chooses which branch runs; the net result is a plain clamp. For minX
            // 0, maxX 10 and buffer 1, x = -2 becomes 0, 0.5 stays, and 12 becomes 10.
            if (x < minX + offsetBufferX) {
                x = (x > minX ? x : minX);
            } else if (x > maxX - offsetBufferX){
                x = (x < maxX) ? x : maxX;
            }
            if (y < minY + offsetBufferY) {
                y = (y > minY ? y : minY);
            } else if (y > maxY - offsetBufferY) {
                y = (y < maxY) ? y : maxY;
            }
            return new Vector3(x, y, cameraPos.z);
		}

		/// <summary>
		/// The IsOpened check keeps repeated clicks or presses from opening the big map a second
		/// time.
		/// </summary>
		public override void UIClick (GameObject obj) {
			//打开大地图
			if (!SingletonMonoBehaviour<UIService>.Instance.IsOpened (UIName.UIMap)) {
				SingletonMonoBehaviour<UIService>.Instance.OpenUI (UIName.UIMap);
			}
		}

		protected override void FocusSprite(GameObject obj, bool isFocus, bool pickOn) {
		}
	}
}
