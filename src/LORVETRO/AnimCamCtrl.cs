/*
 * Plays a queue of camera animations one after another, copying each animation's camera position
 * and direction into this controller on every tick. PlayCamAnimation adds one CamAnimPlay per path
 * to the queue, and can first clear the queue and stop the current animation through Reset. Tick
 * drives playback: while the current animation plays it writes the pose and returns, and once it
 * stops it drops it and starts the next queued one on the same tick. Tick does nothing until a
 * main camera exists, so queued animations wait.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
public class AnimCamCtrl : CameraCtrl
{
	CamAnimPlay mCurCameraAni;
	Queue<CamAnimPlay> mQueAnimation = new Queue<CamAnimPlay>();
 
	// -------------------------------------------------------------------------------------------
	public AnimCamCtrl() : base()
	{
		CtrlType = CTRL_TYPE.ANIM; 
	}
	// -------------------------------------------------------------------------------------------
	public bool CheckEndCamAni()
	{
		// This is true whenever no animation is current, including right after PlayCamAnimation
		// and before the next Tick dequeues one, so queued animations may still be pending.
		return mCurCameraAni == null;
	}
		// -------------------------------------------------------------------------------------------
	public bool HideElsePlayer()
	{
		return mCurCameraAni != null && mCurCameraAni.HideElsePlayer;
	}
	// -------------------------------------------------------------------------------------------
	public void PlayCamAnimation(List<string> lstAni, STObject obj, bool reset, bool showcover,bool hideelse = false)
	{
		if (lstAni != null && lstAni.Count > 0)
		{
			// With reset false, the new paths play after whatever is already queued.
			if (reset) Reset(); 
			for (int i = 0; i < lstAni.Count; ++i)
			{
				CamAnimPlay camAnimPlay = new CamAnimPlay();
				camAnimPlay.AnimPathName = lstAni[i];
				camAnimPlay.RelativeObject = obj;
				camAnimPlay.ShowCoverDlg = showcover;
				camAnimPlay.HideElsePlayer = hideelse;
				mQueAnimation.Enqueue(camAnimPlay);
			}

			// Starting from the main camera's transform means the pose held before the first Tick
			// matches where the camera already is.
			var camObj = SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().CameraMain;
			if (camObj != null)
			{
				SetPos(camObj.transform.position);
				SetDir(camObj.transform.forward);
			}
		}
	}
	// -------------------------------------------------------------------------------------------
	public override bool Reset()
	{
		base.Reset();
		ShowCamCover(false);
		mQueAnimation.Clear();
		
		
		// The animation must be stopped before its own Reset, because StopAnim needs AnimPathName
		// and Reset empties it.
		if (mCurCameraAni != null)
		{
			mCurCameraAni.StopAnim();
			mCurCameraAni.Reset();
			mCurCameraAni = null;
		}
		return true;
	}
	// -------------------------------------------------------------------------------------------
	public void ShowCamCover(bool show)
	{
	}
	// -------------------------------------------------------------------------------------------
	public void StopCurAnim()
	{
		if (mCurCameraAni != null) mCurCameraAni.StopAnim();
	}
	// -------------------------------------------------------------------------------------------
	public override void Tick(uint deltime)
	{
        
        var camera = SingletonNewFirst<CamCtrlSystem>.Get().GetCamera().CameraMain;
        if (camera != null) 
		{
			if (mCurCameraAni != null)
			{
				if (mCurCameraAni.IsAnimPlaying())
				{
					// The current pose is passed in so that GetCamPosDir leaves it unchanged when
					// it finds no animated object, and the camera holds still.
					Vector3 pos = Pos;
					Vector3 dir = Dir;
					mCurCameraAni.GetCamPosDir(ref pos, ref dir);
					SetPos(pos);
					SetDir(dir);
					return;
				}
				else
				{
					// The finished animation is dropped and control falls through, so the next
					// queued one starts within this same tick.
					mCurCameraAni = null;
					ShowCamCover(false);
				}
			}
			
			if (mQueAnimation.Count > 0)
			{
				mCurCameraAni = mQueAnimation.Dequeue();
				mCurCameraAni.PlayAnim();
                ShowCamCover(mCurCameraAni.ShowCoverDlg);
			}
		}
	}
}
}
