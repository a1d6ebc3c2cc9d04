/*
 * Base camera controller that keeps a position and a unit direction, each with its own timed
 * blend. SetDestPos and SetDestDir record a start, an end and a Counter period. Tick advances the
 * counters by elapsed milliseconds and interpolates until a counter reports full. SetPos, SetDir,
 * Reset and Cut end the blend. Subclasses set CtrlType and may override Tick, Reset, Cut and the
 * rotate and parameter hooks, which do nothing here.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 摄像机控制基类：当前位置与朝向，以及按时间（毫秒）过渡到目标位置/朝向
    /// CamCtrlSystem 每帧调用 Tick 后把 Pos、Dir 设置给主摄像机
    /// </summary>
    public class CameraCtrl
    {
        /// <summary>
        /// Kind of controller; a subclass sets it in its constructor, as FixedPositionCamCtrl does
        /// with FIXED.
        /// </summary>
        public enum CTRL_TYPE
        {
            NONE,
            LOGIN,
            GAME,
            ANIM,
            FREE,
            HOME,
            LOCK,
            FIXED
        }

        // 拖动一个屏幕宽度转 360 度，拖动一个屏幕高度转 180 度
        private const float DegreeScreenWidth = 360f;
        private const float DegreeScreenHeight = 180f;

        private Vector3 mPos = Vector3.zero;
        private Vector3 mDir = Vector3.forward;

        // 位置过渡
        private Vector3 mSrcPos;
        private Vector3 mDestPos;
        private readonly Counter mCntPos = new Counter();
        private bool mMovingPos;

        // 朝向过渡
        private Vector3 mSrcDir;
        private Vector3 mDestDir;
        private readonly Counter mCntDir = new Counter();
        private bool mMovingDir;

        public CTRL_TYPE CtrlType { get; protected set; }

        public Vector3 Pos
        {
            get { return mPos; }
        }

        public Vector3 Dir
        {
            get { return mDir; }
        }

        /// <summary>
        /// Up and Right are rebuilt from mDir on every read with world up as the reference, so the
        /// camera never rolls.
        /// </summary>
        public Vector3 Up
        {
            get { return Quaternion.LookRotation(mDir) * Vector3.up; }
        }

        public Vector3 Right
        {
            get { return Quaternion.LookRotation(mDir) * Vector3.right; }
        }

        /// <summary>
        /// 直接设置位置（中止位置过渡）
        /// </summary>
        public void SetPos(Vector3 pos)
        {
            mPos = pos;
            mMovingPos = false;
        }

        /// <summary>
        /// 直接设置朝向（中止朝向过渡）
        /// </summary>
        public void SetDir(Vector3 dir)
        {
            // Stored normalized, so Up, Right and the blends always start from a unit vector.
            mDir = dir.normalized;
            mMovingDir = false;
        }

        /// <summary>
        /// 在 time 毫秒内移动到 pos
        /// </summary>
        public void SetDestPos(Vector3 pos, uint time)
        {
            // A zero time jumps straight to the target. It also keeps the period above zero, so
            // Tick never divides by zero.
            if (time == 0)
            {
                SetPos(pos);
                return;
            }
            // The blend starts from wherever the camera is now, even partway through an earlier
            // blend.
            mSrcPos = mPos;
            mDestPos = pos;
            mCntPos.period = time;
            mCntPos.Reset(false);
            mMovingPos = true;
        }

        /// <summary>
        /// 在 time 毫秒内转到 dir
        /// </summary>
        public void SetDestDir(Vector3 dir, uint time)
        {
            if (time == 0)
            {
                SetDir(dir);
                return;
            }
            mSrcDir = mDir;
            mDestDir = dir.normalized;
            mCntDir.period = time;
            mCntDir.Reset(false);
            mMovingDir = true;
        }

        /// <summary>
        /// 每帧更新，deltime 为毫秒
        /// </summary>
        public virtual void Tick(uint deltime)
        {
            if (mMovingPos)
            {
                bool full = mCntPos.IncCounter(deltime);
                // The fraction is counter over period, so 250 ms into a 1000 ms move is a quarter
                // of the way. Vector3.Lerp clamps the fraction at 1, so any overshoot lands
                // exactly on the target.
                mPos = Vector3.Lerp(mSrcPos, mDestPos, (float)mCntPos.counter / mCntPos.period);
                // The flag clears only after the tick in which the counter fills, so the final
                // position is applied first.
                mMovingPos = !full;
            }
            if (mMovingDir)
            {
                bool full = mCntDir.IncCounter(deltime);
                // Interpolating between two unit vectors gives a shorter vector, so the result is
                // normalized again. Halfway from forward to right gives (0.5,0,0.5), which becomes
                // about (0.707,0,0.707).
                mDir = Vector3.Lerp(mSrcDir, mDestDir, (float)mCntDir.counter / mCntDir.period).normalized;
                mMovingDir = !full;
            }
        }

        /// <summary>
        /// 中止过渡，停在当前位置和朝向
        /// </summary>
        public virtual bool Reset()
        {
            // Position and direction stay where the last Tick left them; subclasses may override
            // and return their own result.
            mMovingPos = false;
            mMovingDir = false;
            return true;
        }

        /// <summary>
        /// 立即切到过渡的终点
        /// </summary>
        public virtual void Cut()
        {
            // Only blends still running are finished; SetPos and SetDir also clear their flags.
            if (mMovingPos)
            {
                SetPos(mDestPos);
            }
            if (mMovingDir)
            {
                SetDir(mDestDir);
            }
        }

        public virtual void OnCamRotate(STMsg msg)
        {
        }

        public virtual void setCamPara(CameraParameter cp)
        {
        }

        /// <summary>
        /// 偏航角限制在 (-180, 180]
        /// </summary>
        public float ClipYawDegree(float yaw)
        {
            // C# % keeps the sign of yaw. So -540 becomes -180 and is then moved to 180, while 270
            // becomes -90.
            yaw %= 360f;
            if (yaw > 180f)
            {
                yaw -= 360f;
            }
            else if (yaw <= -180f)
            {
                yaw += 360f;
            }
            return yaw;
        }

        /// <summary>
        /// 水平拖动每像素转过的角度
        /// </summary>
        public float GetDegreePixcelRatioWidth()
        {
            // A 1920-pixel-wide screen gives 360/1920 = 0.1875 degrees per pixel.
            return DegreeScreenWidth / Screen.width;
        }

        /// <summary>
        /// 竖直拖动每像素转过的角度
        /// </summary>
        public float GetDegreePixcelRatioHeight()
        {
            // A 1080-pixel-high screen gives 180/1080, about 0.167 degrees per pixel.
            return DegreeScreenHeight / Screen.height;
        }
    }
}
