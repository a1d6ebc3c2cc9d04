/*
 * Owns one instance of each camera controller and drives whichever one is current. Each update
 * converts seconds to milliseconds, ticks that controller, copies its Pos and Dir onto the main
 * camera transform and then ticks the STCamera. Messages 300 to 304 are routed to handlers, and
 * some of these always target a fixed controller whatever is current. SetCurCamCtrl lets an
 * outgoing login or animation controller finish its work, and an animation controller that reports
 * its end hands control back to the game controller without a reset. CheckCameraClipPlane casts
 * lines from the camera toward a near-plane-sized rectangle to find the nearest obstruction.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class  CamCtrlSystem : SingletonNewFirst< CamCtrlSystem >, IGameSubSystem
    {
        /// <summary>
        /// Each controller lives as long as the singleton; mCurCamCtrl points at one of them, or is
        /// null, in which case Tick leaves the camera where it is.
        /// </summary>
        private STCamera mCamera = new STCamera();

        private AnimCamCtrl mAnimCamCtrl = new AnimCamCtrl();
        private FreeCamCtrl mFreeCamCtrl = new FreeCamCtrl();
        private GameCamCtrl mGameCamCtrl = new GameCamCtrl();
        private HomeCamCtrl mHomeCamCtrl = new HomeCamCtrl();
        private LoginCamCtrl mLoginCamCtrl = new LoginCamCtrl();
        private LockViewAngleCamera mLockViewAngleCamera = new LockViewAngleCamera();
        private FixedPositionCamCtrl mFixedPositionCamCtrl = new FixedPositionCamCtrl();
        private CameraCtrl mCurCamCtrl = null;

        // 相机的变换矩阵
        private Transform mMainCamTrans;
        // 是否正在拖拽屏幕
        public bool IsDragging { get; set; }
        /// <summary>
        /// Stored by setCamTarget and only handed back by GetCamTarget in this class.
        /// </summary>
        ICamTarget _camTarge;
        public ICamTarget GetCamTarget()
        {
            return _camTarge;
        }
        public void setCamTarget(ICamTarget player)
        {
            _camTarge = player;
        }

        /// <summary>
        /// layerMask starts at -1, with every bit set; XOR with each layer's bit clears the Player
        /// and UI layers, so the linecasts in CheckCameraClipPlane pass through them.
        /// </summary>
        public CamCtrlSystem()
        {
            mMainCamTrans = mCamera.CameraMain.transform;
            layerMask.value = layerMask.value
                                  ^ (1 << LayerMask.NameToLayer("Player"))
                                  ^ (1 << LayerMask.NameToLayer("UI"));
        }

        /// <summary>
        /// Setting forward derives the whole rotation from dir alone, so any roll is lost.
        /// </summary>
        private void ApplyCamTrans(Vector3 pos, Vector3 dir)
        {
            if (mMainCamTrans != null)
            {
                mMainCamTrans.position = pos;
                mMainCamTrans.forward = dir;
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public void Enabled(bool isEnable)
        {
            mCamera.Enabled(isEnable);
        }

        public CameraCtrl GetCurCameraCtrl()
        {
            return mCurCamCtrl;
        }

        /// <summary>
        /// These typed accessors return a controller only while it is current, else null, so
        /// callers must check for null.
        /// </summary>
        public AnimCamCtrl GetCurCtrlAsAnim()
        {
			if(mCurCamCtrl == mAnimCamCtrl)
            {
                return mAnimCamCtrl;
            }

            return null;
        }

		public FreeCamCtrl GetCurCtrlAsFree()
		{
			if(mCurCamCtrl == mFreeCamCtrl)
			{
                return mFreeCamCtrl;
			}

			return null;
		}

        public HomeCamCtrl GetCurCtrlAsHome()
        {
            if (mCurCamCtrl == mHomeCamCtrl)
            {
                return mHomeCamCtrl;
            }

            return null;
        }

        /// <summary>
        /// Unlike the accessors above, this returns the game controller even when it is not
        /// current.
        /// </summary>
        public GameCamCtrl GetGameCamCtrl()
        {
            return mGameCamCtrl;
        }

        public Transform GetMainCamTransform()
        {
            return mMainCamTrans;
        }

        public void OnJumpToInstance()
        {
            // The animation is stopped before switching, because GetCurCtrlAsAnim can only find it
            // while it is still current.
            StopCamAnimation();
            SetCurCamCtrl(CameraCtrl.CTRL_TYPE.GAME,true);
            Enabled(true);
        }

        public void SwichTarget()
        {
            StopCamAnimation();
            SetCurCamCtrl(CameraCtrl.CTRL_TYPE.GAME, false);
            // Resets the game controller after switching without a reset, so the end result
            // matches OnJumpToInstance.
            GetGameCamCtrl().Reset();
            Enabled(true);
        }

        private void OnMsgCamereHomeMove(STMsg msg)
        {
            mHomeCamCtrl.OnCameraPush(msg);
        }

        private void OnMsgCamerePush(STMsg msg)
        {
            mFreeCamCtrl.OnCameraPush(msg);
        }

        private void OnMsgQuickRecover(STMsg msg)
        {
            // Any non-zero param counts as true.
            mGameCamCtrl.OnQuickRecover(msg.param1 != 0, msg.param2 != 0);
        }

        /// <summary>
        /// Rotation goes to the current controller; zoom, quick recover, push and home move always
        /// go to their own fixed controller.
        /// </summary>
        private void OnMsgRotate(STMsg msg)
        {
            if (mCurCamCtrl != null)
            {
                mCurCamCtrl.OnCamRotate(msg);
            }
        }

        private void OnMsgZooming(STMsg msg)
        {
            mGameCamCtrl.OnCamZooming(msg);
        }

        /// <summary>
        /// Unlisted ids are ignored, and the method reports true for every message.
        /// </summary>
        public bool ProcessMessage(STMsg msg)
        {
            switch (msg.id)
            {
            case 300:
                {
                    OnMsgRotate(msg);
                }
                break;
            case 301:
                {
                    OnMsgZooming(msg);
                }
                break;
            case 302:
                {
                    OnMsgQuickRecover(msg);
                }
                break;
            case 303:
                {
                    OnMsgCamerePush(msg);
                }
                break;
            case 304:
                {
                    OnMsgCamereHomeMove(msg);
                }
                break;
            }

            return true;
        }

        /// <summary>
        /// NONE clears the current controller without the login or animation cleanup below. A type
        /// missing from the switch leaves camCtrl null, which then becomes current after that
        /// cleanup.
        /// </summary>
        public void SetCurCamCtrl(CameraCtrl.CTRL_TYPE type, bool isReset = false)
        {
            if(type == CameraCtrl.CTRL_TYPE.NONE)
            {
                mCurCamCtrl = null;
                return;
            }

            CameraCtrl camCtrl = null;
            switch (type)
            {
                case CameraCtrl.CTRL_TYPE.LOGIN:
                    camCtrl = mLoginCamCtrl;
                    break;

                case CameraCtrl.CTRL_TYPE.GAME:
                    camCtrl = mGameCamCtrl;
                    break;

                case CameraCtrl.CTRL_TYPE.ANIM:
                    camCtrl = mAnimCamCtrl;
                    break;

                case CameraCtrl.CTRL_TYPE.FREE:
                    camCtrl = mFreeCamCtrl;
                    break;
                case CameraCtrl.CTRL_TYPE.HOME:
                    camCtrl = mHomeCamCtrl;
                    break;
                case CameraCtrl.CTRL_TYPE.LOCK:
                    camCtrl = mLockViewAngleCamera;
                    break;
                case CameraCtrl.CTRL_TYPE.FIXED:
                    camCtrl = mFixedPositionCamCtrl;
                    break;
            }

            // Cleanup runs only on a real change; asking for the controller that is already
            // current just allows the optional Reset.
            if (mCurCamCtrl != camCtrl)
            {
                if (mCurCamCtrl != null)
                {
                    if (mCurCamCtrl == mLoginCamCtrl)
                    {
                        mLoginCamCtrl.EndCurWatch();
                    }
                    else if (mCurCamCtrl == mAnimCamCtrl)
                    {
                        mAnimCamCtrl.Reset();
                    }
                }

                mCurCamCtrl = camCtrl;
            }

            // isReset applies even when the controller did not change, e.g. OnJumpToInstance while
            // the game controller is already current.
            if (isReset && mCurCamCtrl != null)
            {
                mCurCamCtrl.Reset();
            }
        }

        public void StopCamAnimation()
        {
            AnimCamCtrl camCtrl = GetCurCtrlAsAnim();
            if (camCtrl != null)
            {
                camCtrl.Reset();
            }
        }

        /// <summary>
        /// deltime is in milliseconds. The end check comes after the tick, so the animation's last
        /// pose is applied before control returns to the game controller.
        /// </summary>
        public bool Tick(uint deltime)
        {
            if (mCurCamCtrl != null)
            {
                mCurCamCtrl.Tick(deltime);
                ApplyCamTrans(mCurCamCtrl.Pos, mCurCamCtrl.Dir);
            }

            if (mCurCamCtrl == mAnimCamCtrl && mAnimCamCtrl.CheckEndCamAni())
            {
                SetCurCamCtrl(CameraCtrl.CTRL_TYPE.GAME, false);
            }

            mCamera.Tick(deltime);

            return true;
        }

        public void fixUpdate(float deltaTime) { }

        public void init()
        {
            // The camera starts disabled; OnJumpToInstance or SwichTarget enables it. The same
            // four command names are removed again in shutdown.
            Enabled(false);
            if (Game.Get() != null)
            {
                Game.Get().RegisterCommand("CAM_ROTATE", () => { return new CamRotateCommand(); });
                Game.Get().RegisterCommand("CAM_ZOOMING", () => { return new CamZoomingCommand(); });
                Game.Get().RegisterCommand("CAM_ROTATE_END", () => { return new CamRotateEndCommand(); });
                Game.Get().RegisterCommand("CAM_ROTATE_BEGIN", () => { return new CamRotateBeginCommand(); });
            }

        }

        public void lateUpdate(float deltaTime) { }
        public void regEvent() { }
        public void removeEvent() { }
        public void resetWhenBackToLogin()
        {
            
        }
        public void shutdown()
        {
            if (Game.Get() != null)
            {
                Game.Get().RemoveCommand("CAM_ROTATE");
                Game.Get().RemoveCommand("CAM_ZOOMING");
                Game.Get().RemoveCommand("CAM_ROTATE_END");
                Game.Get().RemoveCommand("CAM_ROTATE_BEGIN");
            }
        }

        public void update(float deltaTime)
        {
            // The conversion to whole milliseconds truncates, e.g. 0.0166 s gives 16.
            Tick((uint)(deltaTime * 1000f));
        }

        public void onPause() { }
        public void onResume() { }

        private static LayerMask layerMask = -1;

        public struct ClipPlaneVertexes
        {
            public Vector3 UpperLeft;
            public Vector3 UpperRight;
            public Vector3 LowerLeft;
            public Vector3 LowerRight;
        }

        public STCamera GetCamera()
        {
            return mCamera;
        }

        /// <summary>
        /// Returns a rectangle centred on pos and pushed forward by the near-clip distance, with
        /// half sizes taken from mCamera and axes from Camera.main. For an axis-aligned camera at
        /// the origin with halfWidth 0.2, halfHeight 0.1 and near 0.3, UpperLeft is (-0.2, 0.1,
        /// 0.3). With no main camera, every corner is zero.
        /// </summary>
        public ClipPlaneVertexes GetClipPlaneAt(Vector3 pos)
        {
            ClipPlaneVertexes clipPlane = new ClipPlaneVertexes();

            if (Camera.main == null) { return clipPlane; }

            Transform t = Camera.main.transform;
            float distance = Camera.main.nearClipPlane;

            clipPlane.UpperLeft = pos - t.right * mCamera.halfPlaneWidth;
            clipPlane.UpperLeft += t.up * mCamera.halfPlaneHeight;
            clipPlane.UpperLeft += t.forward * distance;

            clipPlane.UpperRight = pos + t.right * mCamera.halfPlaneWidth;
            clipPlane.UpperRight += t.up * mCamera.halfPlaneHeight;
            clipPlane.UpperRight += t.forward * distance;

            clipPlane.LowerLeft = pos - t.right * mCamera.halfPlaneWidth;
            clipPlane.LowerLeft -= t.up * mCamera.halfPlaneHeight;
            clipPlane.LowerLeft += t.forward * distance;

            clipPlane.LowerRight = pos + t.right * mCamera.halfPlaneWidth;
            clipPlane.LowerRight -= t.up * mCamera.halfPlaneHeight;
            clipPlane.LowerRight += t.forward * distance;

            return clipPlane;
        }

        /// <summary>
        /// Returns -1 when none of the five linecasts hits a collider not tagged Player; otherwise
        /// it returns the smallest distance found, measured back to from. The DrawLine calls only
        /// show in the editor's scene view.
        /// </summary>
        public float CheckCameraClipPlane(Vector3 from, Vector3 to)
        {
            Transform t = CamCtrlSystem.Get().GetMainCamTransform();

            // 从摄像机位置到近裁面的对应点的距离，-1表示无碰撞
            float distance = -1f;
            RaycastHit hit;

            // 近裁面四个点的位置,需要实时计算，因为摄像机在不断发生移动
            ClipPlaneVertexes clipPlane = GetClipPlaneAt(to);

            // 画一个与近裁面同样形状的面
            Debug.DrawLine(clipPlane.UpperLeft, clipPlane.UpperRight);
            Debug.DrawLine(clipPlane.UpperRight, clipPlane.LowerRight);
            Debug.DrawLine(clipPlane.LowerRight, clipPlane.LowerLeft);
            Debug.DrawLine(clipPlane.LowerLeft, clipPlane.UpperLeft);

            // 摄像机的朝向和近裁面垂直，画出中心射线查看，红色为CheckCameraClipPlane方法检测方向
            Debug.DrawLine(from, to, Color.red);

            // 从摄像机画四根线到近配面作为参考，主要是有助于分辨摄像机四个角点射线的发射开始点
            Debug.DrawLine(from - t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, clipPlane.UpperLeft, Color.cyan);
            Debug.DrawLine(from + t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, clipPlane.UpperRight, Color.cyan);
            Debug.DrawLine(from - t.right * mCamera.halfPlaneWidth - t.up * mCamera.halfPlaneHeight, clipPlane.LowerLeft, Color.cyan);
            Debug.DrawLine(from + t.right * mCamera.halfPlaneWidth - t.up * mCamera.halfPlaneHeight, clipPlane.LowerRight, Color.cyan);

            // 中心射线检测
            if (Physics.Linecast(from, to, out hit, layerMask) && hit.collider.tag != "Player")
            {
                distance = hit.distance;
            }


            // 左上角
            if (Physics.Linecast(from - t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, clipPlane.UpperLeft, out hit, layerMask) && hit.collider.tag != "Player")
            {
                // A corner hit point is shifted back by the same corner offset its ray started
                // from, which puts it on the centre line. For example, if the upper-left ray hits
                // 2 units along and from→to lies along the camera's forward axis, the stored
                // distance is about 2. The comparison still uses the raw hit.distance of the
                // corner ray.
                if (hit.distance < distance || distance == -1f)
                {
                    // UpperLeft hit.distance 并不能准确反映与摄像机的距离，将 UpperLeft 至 LowLeft 间的垂点作为距离
                    distance = Vector3.Distance(hit.point + t.right * mCamera.halfPlaneWidth - t.up * mCamera.halfPlaneHeight, from);
                }
            }

            // 右上角
            if (Physics.Linecast(from + t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, clipPlane.UpperRight, out hit, layerMask) && hit.collider.tag != "Player")
            {
                if (hit.distance < distance || distance == -1f)
                {
                    distance = Vector3.Distance(hit.point - (t.right * mCamera.halfPlaneWidth) - t.up * mCamera.halfPlaneHeight, from);
                }
            }

            // 左下角
            if (Physics.Linecast(from - t.right * mCamera.halfPlaneWidth - t.up * mCamera.halfPlaneHeight, clipPlane.LowerLeft, out hit, layerMask) && hit.collider.tag != "Player")
            {
                if (hit.distance < distance || distance == -1f)
                {
                    distance = Vector3.Distance(hit.point + t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, from);
                }
            }

            // 右下角
            if (Physics.Linecast(from + t.right * mCamera.halfPlaneWidth - t.up * mCamera.halfPlaneHeight, clipPlane.LowerRight, out hit, layerMask) && hit.collider.tag != "Player")
            {
                if (hit.distance < distance || distance == -1f)
                {
                    distance = Vector3.Distance(hit.point - t.right * mCamera.halfPlaneWidth + t.up * mCamera.halfPlaneHeight, from);
                }
            }

            return distance;
        }

        /// <summary>
        /// Ignored while no controller is current.
        /// </summary>
        public void setCamPara(CameraParameter cp)
        {
            if (mCurCamCtrl != null)
            {
                mCurCamCtrl.setCamPara(cp);
            }
        }
        public LockViewAngleCamera getLockViewAngleCamera()
        {
            return this.mLockViewAngleCamera;
        }

        /// <summary>
        /// Asks the current controller to cut, then runs one 33 ms Tick at once so the new pose is
        /// written to the camera without waiting for the next update.
        /// </summary>
        public void cut()
        {
            if(mCurCamCtrl != null)
            {
                mCurCamCtrl.Cut();
            }
            Tick(33);
        }
    }


}
