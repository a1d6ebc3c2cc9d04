/*
 * Describes one camera animation: a path name plus an optional object that the camera pose is
 * computed relative to. GetCamAnimPlayObj picks the GameObject the animation runs on. That is the
 * camera's entity-relative object when RelativeObject is set, and the main camera otherwise.
 * PlayAnim, StopAnim and IsAnimPlaying pass the path and that same object to STObjectAnimation.
 * GetCamPosDir turns the animated transform into a world pose while the animation plays.
 */
using System;
using UnityEngine;
using Stars;

namespace LORVETRO{
	public class CamAnimPlay
	{
		public string AnimPathName;
		//相对于摄像机，播放动画的对象，根据相对对象计算摄像机的位置
     	public STObject RelativeObject;
		public bool ShowCoverDlg;
		public bool HideElsePlayer; //是否隐藏其他目标

		// -----------------------------------------------------------------------------------------
		// 获得摄像机播放动画的对象
		private GameObject GetCamAnimPlayObj()
		{
			if (RelativeObject != null)
			{
				return SingletonNewFirst<CamCtrlSystem>.Get().GetCamera() != null ?
					SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().GetEntityRelativeObj() : null;
			}
			else
			{
				return SingletonNewFirst<CamCtrlSystem>.Get().GetCamera() != null ?
					SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().CameraMain : null;
			}
		}
		
		// -----------------------------------------------------------------------------------------
		public void GetCamPosDir(ref Vector3 pos, ref Vector3 dir)
		{
			if (IsAnimPlaying())
			{
				// With no relative object, the animation moves the main camera itself, so its
				// transform is read directly as the world pose.
				if (RelativeObject == null)
				{ 
					var camObj = SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().CameraMain;
					if (camObj != null)
					{
						pos = camObj.transform.position;
						dir = camObj.transform.rotation * Vector3.forward;
						return;
					}
				}
				else
				{
					GameObject camAnimPlayObj = GetCamAnimPlayObj();
					if (camAnimPlayObj != null)
					{
						Vector3 objPos = RelativeObject.GetPos();
						Vector3 camPos = camAnimPlayObj.transform.position;
						Quaternion xrot = Quaternion.identity;
						// Only the object's yaw is used, so its pitch and roll never tilt the
						// camera path. For example, at yaw 90 an animated offset of (0,2,-5)
						// becomes (-5,2,0), which is then added to the object's position.
						xrot.eulerAngles = new Vector3(0, RelativeObject.ObjTransform.eulerAngles.y, 0);
						camPos = xrot * camPos;
						
						Vector3 camDir = camAnimPlayObj.transform.forward;
						camDir = xrot * camDir;
						camDir.Normalize();
						Vector3 pos2 = objPos + camPos;
						pos = pos2;
						// Converting through LookRotation and back gives camDir itself as the view
						// direction.
						dir = Quaternion.LookRotation(camDir) * Vector3.forward;
					}
				}
			}
		}
		// -----------------------------------------------------------------------------------------
		public bool IsAnimPlaying()
		{
			// The playing state is queried on the same object and path that PlayAnim started.
			return STObjectAnimation.IsAnimationPlay(GetCamAnimPlayObj(), AnimPathName);
		}
		// -----------------------------------------------------------------------------------------
		public void PlayAnim(bool restart = false)
		{
			GameObject obj = GetCamAnimPlayObj();
			if (!string.IsNullOrEmpty(AnimPathName))
			{
				STObjectAnimation.PlayAnimByPathName(AnimPathName, obj, restart);
			}
		}
		// -----------------------------------------------------------------------------------------
		public void Reset()
		{
			// With the path emptied, later PlayAnim and StopAnim calls do nothing.
			AnimPathName = string.Empty;
			RelativeObject = null;
		}
		// -----------------------------------------------------------------------------------------
		public void StopAnim()
		{
			GameObject obj = GetCamAnimPlayObj();
			if (!string.IsNullOrEmpty(AnimPathName))
			{
				STObjectAnimation.StopAnimByPathName(AnimPathName, obj);
			}
		}
	}
}
