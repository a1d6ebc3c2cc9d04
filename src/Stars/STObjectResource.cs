/*
 * Holds one asynchronously loaded asset identified by a path and tracks its progress through
 * ResStatus. Load starts a request only from the NONE status. The completion callback stores the
 * main object, marks OK or ERROR, then runs the overridable hook and the OnResLoaded action.
 * Changing FileName returns the status to NONE so the asset can be loaded again.
 */
using System;
using LORVETRO;
using UnityEngine;

namespace Stars
{
public class STObjectResource : ComponentOperation
{
	public virtual bool IsLoaded()
	{
		return true;
	}

	public virtual bool Load()
	{
		if (string.IsNullOrEmpty(mPathName))
		{
			return false;
		}
		// A request already waiting, finished or failed blocks a second Load until the status
		// returns to NONE.
		if (mResStatus != ResStatus.NONE)
		{
			return false;
		}
		mResStatus = ResStatus.WAIT;
		return LoadRes(mPathName, this.OnLoadRes);
	}

	protected virtual bool LoadRes(string name, AssetBundleSystem.LoadAssetCompleteHandler callback)
	{
		this.mLoader = ResourceMgr.LoadAsync(name, callback);
		// Success here means only that a loader was created, not that the asset has arrived.
		return this.mLoader != null;
	}

	protected virtual bool OnLoadRes(string name)
	{
		return true;
	}

	private void OnLoadRes(AssetBundleInfo info)
	{
		if (mObject != null)
		{
			// A previously held object is released first, so a reload replaces it rather than
			// keeping both.
			DestoryObject();
		}
		mResStatus = ResStatus.OK;
		mObject = info.mainObject;
		if (null == mObject)
		{
			mResStatus = ResStatus.ERROR;
		}
		this.OnLoadRes(info.bundleName);
		if (this.OnResLoaded != null)
		{
			this.OnResLoaded();
		}
	}

	internal virtual void Destroy()
	{
		DestoryObject();
	}

	protected virtual void DestoryObject()
	{
	}

	internal UnityEngine.Object Object
	{
		get
		{
			return mObject;
		}
	}

    public string FileName
    {
        get
        {
            return mPathName;
        }
        set
        {
            // Setting the same path keeps the current status; a different path allows Load to run
            // again.
            if (mPathName != value && mResStatus != ResStatus.NONE)
            {
                mResStatus = ResStatus.NONE;
            }
            mPathName = value;
        }
    }

	public ResStatus ResStatus
    {
        get
        {
            return mResStatus;
        }
        set
        {
            mResStatus = value;
        }
    }

    protected float mDelayDestroyTime;
    protected UnityEngine.Object mObject;
    public Action OnResLoaded;
    protected string mPathName = string.Empty;
    protected ResStatus mResStatus;
    private AssetBundleLoader mLoader;
}
}
