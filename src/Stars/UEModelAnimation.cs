/*
 * Holds a model's list of animation entries and manages loading their clips for the skeleton's
 * Animation. Load resets the cached state and looks up that Animation. When there is nothing to
 * fetch, it reports the component loaded through the entity; otherwise it starts clip loading.
 * OnLoadAnimRes caches each clip it receives by name and sends the loaded notice once the cache
 * holds as many clips as mLoadNameList has names. The entries also carry search filtering driven
 * by a stored search text, and the binary form is an Int32 count followed by each entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
	[STModelTypeNameAttribute(STMODEL_TYPE.ANIMATION)]
	[STDisplayName("模型动作")]
	public class UEModelAnimation : STModelComponent
	{
		private List<string> mAnimBundleList;

		/// <summary>
		/// Clips received so far, keyed by the name given to OnLoadAnimRes. IsLoaded compares its
		/// size with mLoadNameList.
		/// </summary>
		private Dictionary<string, AnimationClip> mAnimDic;

		private List<string> mCatchForDestroy;

		protected List<STModelAnimationData> mClipData;

		private bool mJiaYuanAnimOk;

		/// <summary>
		/// Names requested for loading; when this list is empty, loading is reported finished at
		/// once.
		/// </summary>
		private List<string> mLoadNameList;

		private string mSearchText;

		public List<STModelAnimationData> ClipData
		{
			get
			{
				return this.mClipData;
			}
			set
			{
				this.mClipData = value;
			}
		}

		public override string Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				this.mName = value;
			}
		}

		public UEModelAnimation() : base(STMODEL_TYPE.ANIMATION)
		{
			this.mClipData = new List<STModelAnimationData>();
			this.mAnimBundleList = new List<string>();
			this.mLoadNameList = new List<string>();
			this.mCatchForDestroy = new List<string>();
			this.mAnimDic = new Dictionary<string, AnimationClip>();
		}

		/// <summary>
		/// ClipData is cleared before the type check, so a source that is not a UEModelAnimation
		/// leaves this component with no entries. Each entry is copied into a new data owned by
		/// this component, although the clip entries inside are shared with the source.
		/// </summary>
		internal override bool CloneData(STModelComponent comp)
		{
			bool result;
			if (!base.CloneData(comp))
			{
				result = false;
			}
			else
			{
				this.ClipData.Clear();
				UEModelAnimation srcAnimation = comp as UEModelAnimation;
				if (srcAnimation == null)
				{
					result = false;
				}
				else
				{
					for (int i = 0; i < srcAnimation.ClipData.Count; i++)
					{
						STModelAnimationData animData = new STModelAnimationData(this);
						if (animData.Clone(srcAnimation.ClipData[i]))
						{
							this.ClipData.Add(animData);
						}
					}
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// New entries start as non-split.
		/// </summary>
		public void CreateAnimationData()
		{
			STModelAnimationData animData = new STModelAnimationData(this);
			animData.CreateClipData(false);
			this.ClipData.Add(animData);
		}

		internal override void Destroy(bool delobj = true)
		{
			base.Destroy(delobj);
			this.DestroyLoadedAnims();
			this.mResOK = false;
			this.mClipData.Clear();
		}

		protected void DestroyLoadedAnims()
		{
			for (int i = 0; i < this.mLoadNameList.Count; i++)
			{
			}
			this.mLoadNameList.Clear();
			foreach (KeyValuePair<string, AnimationClip> animEntry in this.mAnimDic)
			{
			}
			this.mAnimDic.Clear();
		}

		/// <summary>
		/// Linear, case-sensitive search that returns the first entry whose clip name matches, or
		/// null.
		/// </summary>
		internal STModelAnimationData GetAnimDataByClipName(string clipname)
		{
			for (int i = 0; i < this.ClipData.Count; i++)
			{
				if (this.ClipData[i].AnimDataClipName.Equals(clipname))
				{
					return this.ClipData[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Null when the owner is not an STModel or has no skeleton.
		/// </summary>
		internal Animation GetParasitiferAnimation()
		{
			STModel ownerModel = this.mOwner as STModel;
			Animation result;
			if (ownerModel != null && ownerModel.Skeleton != null)
			{
				result = ownerModel.Skeleton.GetSkeletonAnimation();
			}
			else
			{
				result = null;
			}
			return result;
		}

		public string GetSearchText()
		{
			return this.mSearchText;
		}

		internal STModelSkeleton GetSkeleton()
		{
			STModelSkeleton result;
			if (base.Model != null && base.Model.Skeleton != null)
			{
				result = base.Model.Skeleton;
			}
			else
			{
				result = null;
			}
			return result;
		}

		internal bool IsAnimClipExist(Animation anim, STModelAnimationData data)
		{
			return true;
		}

		/// <summary>
		/// For example, with three names requested and two clips cached, this stays false until the
		/// third OnLoadAnimRes call arrives.
		/// </summary>
		public override bool IsLoaded()
		{
			bool result;
			if (!this.mResOK)
			{
				result = false;
			}
			else
			{
				result = (this.mAnimDic.Count == this.mLoadNameList.Count);
			}
			return result;
		}

		public override bool Load()
		{
			this.ResetAllClipsInGame();
			Animation parasitiferAnimation = this.GetParasitiferAnimation();
			bool result;
			// Without an Animation, the component still counts as loaded and notifies the entity,
			// but Load returns false.
			if (null == parasitiferAnimation)
			{
				this.mResOK = true;
				if (base.Model.Entity != null)
				{
					base.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), string.Empty, true);
				}
				result = false;
			}
			else
			{
				string animName = string.Empty;
				for (int i = 0; i < this.ClipData.Count; i++)
				{
					if (!this.ClipData[i].IsClipNameValid(parasitiferAnimation.name))
					{
						animName = this.ClipData[i].AnimName;
						if (!this.IsAnimClipExist(parasitiferAnimation, this.ClipData[i]))
						{
							animName.Contains("JiaYuan_");
						}
					}
				}
				this.mResOK = true;
				if (this.mLoadNameList.Count == 0)
				{
					if (base.Model.Entity != null)
					{
						base.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), string.Empty, true);
					}
				}
				else
				{
					this.LoadAllClips();
				}
				result = true;
			}
			return result;
		}

		public override bool Load(UEBinaryFile fs, uint version)
		{
			bool result;
			if (fs == null || fs.Reader == null)
			{
				result = false;
			}
			else
			{
				this.ClipData.Clear();
				// A zero or negative count reads no entries. An entry whose Load fails is dropped
				// and the loop carries on.
				int clipCount = fs.Reader.ReadInt32();
				for (int i = 0; i < clipCount; i++)
				{
					STModelAnimationData animData = new STModelAnimationData(this);
					if (animData.Load(fs, version))
					{
						this.ClipData.Add(animData);
					}
				}
				result = true;
			}
			return result;
		}

		protected void LoadAllClips()
		{
			this.LoadTime = Time.realtimeSinceStartup;
			this.mAnimBundleList.Clear();
		}

		internal override bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
		{
			base.LoadModelPart(OnLoaded, name);
			return this.Load();
		}

		/// <summary>
		/// A duplicate name keeps the first clip and does not grow the count. An obj that is not an
		/// AnimationClip is stored as null. Once the counts match, every later callback sends the
		/// notice again.
		/// </summary>
		private void OnLoadAnimRes(string name, object obj)
		{
			if (!this.mAnimDic.ContainsKey(name))
			{
				this.mAnimDic.Add(name, obj as AnimationClip);
			}
			if (this.IsLoaded() && base.Model.Entity != null)
			{
				base.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), string.Empty, true);
			}
		}

		protected void PreLoad()
		{
			string setstandname = string.Empty;
			for (int i = 0; i < this.ClipData.Count; i++)
			{
				string animName = this.ClipData[i].AnimName;
			}
			this.mResOK = true;
			if (this.mLoadNameList.Count == 0)
			{
				if (base.Model.Entity != null)
				{
					base.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), string.Empty, true);
					return;
				}
			}
			else
			{
				this.LoadAllClips();
			}
		}

		/// <summary>
		/// Empties every cache and clears mResOK, so IsLoaded stays false until loading runs again.
		/// </summary>
		public void ResetAllClipsInGame()
		{
			this.mAnimDic.Clear();
			this.mAnimBundleList.Clear();
			this.mLoadNameList.Clear();
			this.mCatchForDestroy.Clear();
			this.mResOK = false;
		}

		public override bool Save(UEBinaryFile fs)
		{
			bool result;
			if (fs == null || fs.Writer == null)
			{
				result = false;
			}
			else
			{
				int count = this.ClipData.Count;
				// The count is written as Int32 to match the ReadInt32 in Load. The results of
				// each entry's Save are ignored.
				fs.Writer.Write(count);
				for (int i = 0; i < count; i++)
				{
					this.ClipData[i].Save(fs);
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Applies the stored search text to every entry, so SetSearchText must come first. A null
		/// or empty text shows all entries.
		/// </summary>
		public void SearchName()
		{
			for (int i = 0; i < this.ClipData.Count; i++)
			{
				this.ClipData[i].SearchName(this.mSearchText);
			}
		}

		internal void SetAnimationClip(Animation anim, AnimationClip clip, STModelAnimationData clipdata, STModelSkeleton sken)
		{
		}

		/// <summary>
		/// Hands each cached clip to SetAnimationClip, keyed by the entry's full AnimName. Entries
		/// with no name or no cached clip are skipped.
		/// </summary>
		private bool SetAnimDataState()
		{
			Animation parasitiferAnimation = this.GetParasitiferAnimation();
			bool result;
			if (null == parasitiferAnimation)
			{
				result = false;
			}
			else
			{
				STModelSkeleton skeleton = this.GetSkeleton();
				if (skeleton == null)
				{
					result = false;
				}
				else
				{
					AnimationClip clip = null;
					for (int i = 0; i < this.ClipData.Count; i++)
					{
						STModelAnimationData animData = this.ClipData[i];
						if (!string.IsNullOrEmpty(animData.AnimName))
						{
							// TryGetValue sets clip to null on a miss, so a clip found for an
							// earlier entry is never reused.
							this.mAnimDic.TryGetValue(animData.AnimName, out clip);
							if (null != clip)
							{
								this.SetAnimationClip(parasitiferAnimation, clip, animData, skeleton);
							}
						}
					}
					result = true;
				}
			}
			return result;
		}

		public void SetSearchText(string text)
		{
			this.mSearchText = text;
		}
	}
}
