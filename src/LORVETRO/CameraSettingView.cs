/*
 * Test harness that acts as the camera target (ICamTarget) and drives CamCtrlSystem in a scene.
 * Start fetches or creates the system, initializes it and registers this object as the target. It
 * then selects the controller type and records the camera's current offset into pos/rot. For the
 * LOCK type it hands those values to the lock-view camera. Each frame, Update moves or rotates the
 * target, switches controllers when CameraType is changed in the inspector, pushes _cp and
 * advances the system. The keys G, H and F1 re-capture the offset, apply the stored offset and
 * toggle the help text. The pos/rot strings hold "x, y, z" in the target's local space; getPara
 * writes them and GetVec3ByString reads them.
 */
using UnityEngine;
using Stars;
using UnityEngine.UI;
namespace LORVETRO
{
    public class CameraSettingView : MonoBehaviour, ICamTarget
    {
        public CameraCtrl.CTRL_TYPE CameraType = CameraCtrl.CTRL_TYPE.LOCK;
        public bool _isMoving;
        public float _moveSpeed = 1.0f;
        public bool _isAutoRotate;
        public float _rotateSpeed = 1.0f;
        public CameraParameter _cp;
        public string pos;
        public string rot;

        /// <summary>
        /// Help text that F1 swaps with f1string and shows together with the image.
        /// </summary>
        private string descString = "摄像机参数设置：\n选择Hierarchy中CameraTarget,查看CameraSettingView脚本。\nCameraType:摄像机类型,目前仅支持Lock和Game类型\nIsMoving:控制人物是否自动移动\nMoveSpeed:移动速度\nIsAutoRotate：是否自动旋转\nRotateSpeed：旋转速度\nCp/DefaultPitch:俯仰参数(仅Game类型)\nCp/DefaultDistance:摄像机离人物距离(仅Game类型)\nCp/DefaultmCameraRotationSpeed;水平旋转跟随速度(仅Game类型)\nPos:输出摄像机相对位置(仅Lock类型)\nRot:输出摄像机相对旋转角(仅Lock类型)\n";
        private string f1string = "F1 Help";

        /// <summary>
        /// This is written after the system update, so during the update GetLastPos returns the
        /// previous frame's position.
        /// </summary>
        private Vector3 lastPos;
        /// <summary>
        /// Compared every frame against CameraType to detect changes made in the inspector.
        /// </summary>
        private CameraCtrl.CTRL_TYPE lastCameraType;
        public Vector3 GetDir()
        {
            return this.transform.forward;
        }

        public Vector3 GetLastPos()
        {
            return lastPos;
        }

        public float GetMoveSpeed()
        {
            return _moveSpeed;
        }

        public Vector3 GetPos()
        {
            return this.transform.position;
        }

        public bool LockingFace
        {
            get
            {
                return false;
            }
        }

        public bool IsMoving()
        {
            return true;
        }

        public Text descText;
        public Image image;

		// Use this for initialization
		void Start () {

            lastCameraType = CameraType;
            CamCtrlSystem camCR = null;
            if (SingletonNewFirst<CamCtrlSystem>.Get() == null)
                camCR = new CamCtrlSystem();
            else camCR = SingletonNewFirst<CamCtrlSystem>.Get();
            camCR.init();
            camCR.setCamTarget(this);
            camCR.SetCurCamCtrl(CameraType, false);
            camCR.Enabled(true);
            // getPara runs before setCameraPos, so the LOCK camera starts at the camera's current
            // offset from this target. It needs Camera.main to exist.
            getPara();

            SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().Camera = Camera.main;
            if (CameraType == CameraCtrl.CTRL_TYPE.LOCK)
            {
                SingletonNewFirst<CamCtrlSystem>.Get().getLockViewAngleCamera().setCameraPos(GetVec3ByString(pos), GetVec3ByString(rot));
            }

            if (descText != null)
            {
                descText.text = f1string;
                image.gameObject.SetActive(false);
            }
        }
		
		// Update is called once per frame
		void Update () {

            if (_isMoving)
            {
                this.transform.position += Vector3.forward * Time.deltaTime * _moveSpeed;
            }

            if (lastCameraType != CameraType)
            {
                // After switching, Cut is called on the newly selected controller, and then the
                // type is remembered so the switch happens only once per change.
                SingletonNewFirst<CamCtrlSystem>.Get().SetCurCamCtrl(CameraType, true);
                SingletonNewFirst<CamCtrlSystem>.Get().GetCurCameraCtrl().Cut();
                lastCameraType = CameraType;
            }

            // _cp is pushed every frame so that inspector edits to the parameters take effect
            // while the scene runs.
            SingletonNewFirst<CamCtrlSystem>.Get().setCamPara(_cp);
            SingletonNewFirst<CamCtrlSystem>.Get().update(Time.deltaTime);
            lastPos = GetPos();

            if (Input.GetKeyUp(KeyCode.G))
            {
                getPara();
            }
            if (Input.GetKeyUp(KeyCode.H))
            {
                Camera camera = Camera.main;
                // This reverses getPara: world position = target position + target rotation *
                // local offset, and world rotation = target rotation * Euler(rot).
                camera.transform.position = this.transform.position + this.transform.rotation * GetVec3ByString(pos); ;
                camera.transform.forward = (this.transform.rotation * Quaternion.Euler(GetVec3ByString(rot))) * Vector3.forward;
            }

            if (Input.GetKeyUp(KeyCode.F1))
            {
                if (descText)
                {
                    if (descText.text == f1string)
                    {
                        descText.text = descString;
                        image.gameObject.SetActive(true);
                    }
                    else
                    {
                        descText.text = f1string;
                        image.gameObject.SetActive(false);
                    }
                }
            }
            if (_isAutoRotate)
            {
                // In GAME mode while moving, auto-rotate holds the rotation at identity instead of
                // spinning, keeping the target facing world forward, which is the direction the
                // move above uses.
                if(CameraType == CameraCtrl.CTRL_TYPE.GAME && _isMoving)
                    this.transform.rotation = Quaternion.identity;
                else this.transform.Rotate(new Vector3(0f, _rotateSpeed, 0f));
            }
        }

        /// <summary>
        /// Empty input gives zero. Otherwise the parentheses are stripped, spaces are trimmed and
        /// the text is split on commas. Exactly three parts are required, otherwise the result is
        /// zero; for example "(1.5, 0, -2)" gives (1.5, 0, -2).
        /// </summary>
        public static Vector3 GetVec3ByString(string p_sVec3)
        {
            if (p_sVec3.Length <= 0)
            {
                return Vector3.zero;
            }
            string[] tmp_sArry = p_sVec3.Replace("(", "").Replace(")", "").Trim(' ').Split(',');
            if (tmp_sArry != null && tmp_sArry.Length == 3)
            {
                float tmp_fX = float.Parse(tmp_sArry[0]);
                float tmp_fY = float.Parse(tmp_sArry[1]);
                float tmp_fZ = float.Parse(tmp_sArry[2]);
                return new Vector3(tmp_fX, tmp_fY, tmp_fZ);
            }
            return Vector3.zero;
        }

        private void getPara()
        {

            Camera camera = Camera.main;
            // The offset is stored in the target's local frame: the inverse target rotation is
            // applied to (camera - target), with the parentheses removed so GetVec3ByString can
            // read it back.
            pos = (Quaternion.Inverse(this.transform.rotation) * (camera.transform.position - this.transform.position)).ToString().Replace("(", "").Replace(")", "");
            rot = (Quaternion.Inverse(this.transform.rotation) * camera.transform.rotation).eulerAngles.ToString().Replace("(", "").Replace(")", "");
            Debug.Log("pos = " + pos);
            Debug.Log("rotation = " + rot);

        }

        /// <summary>
        /// Unlike GetVec3ByString, this does no trimming or count check. It reads the first three
        /// comma-separated parts and ignores any extra ones.
        /// </summary>
        public static Vector3 Parse(string name)
        {
            name = name.Replace("(", "").Replace(")", "");
            string[] splitData = name.Split(',');
            return new Vector3(float.Parse(splitData[0]), float.Parse(splitData[1]), float.Parse(splitData[2]));
        }

        public Vector3 GetVelocity()
        {
            return Vector3.zero;
        }
    }
}
