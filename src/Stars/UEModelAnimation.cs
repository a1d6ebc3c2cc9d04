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

		private Dictionary<string, AnimationClip> mAnimDic;

		private List<string> mCatchForDestroy;

		protected List<STModelAnimationData> mClipData;

		private bool mJiaYuanAnimOk;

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

		internal override bool CloneData(STModelComponent comp)
		{
			bool flag = !base.CloneData(comp);
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				this.ClipData.Clear();
				UEModelAnimation uemodelAnimation = comp as UEModelAnimation;
				bool flag2 = uemodelAnimation == null;
				if (flag2)
				{
					result = false;
				}
				else
				{
					for (int i = 0; i < uemodelAnimation.ClipData.Count; i++)
					{
						STModelAnimationData stmodelAnimationData = new STModelAnimationData(this);
						bool flag3 = stmodelAnimationData.Clone(uemodelAnimation.ClipData[i]);
						if (flag3)
						{
							this.ClipData.Add(stmodelAnimationData);
						}
					}
					result = true;
				}
			}
			return result;
		}

		public void CreateAnimationData()
		{
			STModelAnimationData stmodelAnimationData = new STModelAnimationData(this);
			stmodelAnimationData.CreateClipData(false);
			this.ClipData.Add(stmodelAnimationData);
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
			foreach (KeyValuePair<string, AnimationClip> keyValuePair in this.mAnimDic)
			{
			}
			this.mAnimDic.Clear();
		}

		internal STModelAnimationData GetAnimDataByClipName(string clipname)
		{
			for (int i = 0; i < this.ClipData.Count; i++)
			{
				bool flag = this.ClipData[i].AnimDataClipName.Equals(clipname);
				if (flag)
				{
					return this.ClipData[i];
				}
			}
			return null;
		}

		internal Animation GetParasitiferAnimation()
		{
			STModel stmodel = this.mOwner as STModel;
			bool flag = stmodel != null && stmodel.Skeleton != null;
			Animation result;
			if (flag)
			{
				result = stmodel.Skeleton.GetSkeletonAnimation();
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
			bool flag = base.Model != null && base.Model.Skeleton != null;
			STModelSkeleton result;
			if (flag)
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

		public override bool IsLoaded()
		{
			bool flag = !this.mResOK;
			bool result;
			if (flag)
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
			bool flag = null == parasitiferAnimation;
			bool result;
			if (flag)
			{
				this.mResOK = true;
				bool flag2 = base.Model.Entity != null;
				if (flag2)
				{
					base.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), string.Empty, true);
				}
				result = false;
			}
			else
			{
				string text = string.Empty;
				for (int i = 0; i < this.ClipData.Count; i++)
				{
					bool flag3 = !this.ClipData[i].IsClipNameValid(parasitiferAnimation.name);
					if (flag3)
					{
						text = this.ClipData[i].AnimName;
						bool flag4 = !this.IsAnimClipExist(parasitiferAnimation, this.ClipData[i]);
						if (flag4)
						{
							text.Contains("JiaYuan_");
						}
					}
				}
				this.mResOK = true;
				bool flag5 = this.mLoadNameList.Count == 0;
				if (flag5)
				{
					bool flag6 = base.Model.Entity != null;
					if (flag6)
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
			bool flag = fs == null || fs.Reader == null;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				this.ClipData.Clear();
				int num = fs.Reader.ReadInt32();
				for (int i = 0; i < num; i++)
				{
					STModelAnimationData stmodelAnimationData = new STModelAnimationData(this);
					bool flag2 = stmodelAnimationData.Load(fs, version);
					if (flag2)
					{
						this.ClipData.Add(stmodelAnimationData);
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

		private void OnLoadAnimRes(string name, object obj)
		{
			bool flag = !this.mAnimDic.ContainsKey(name);
			if (flag)
			{
				this.mAnimDic.Add(name, obj as AnimationClip);
			}
			bool flag2 = this.IsLoaded() && base.Model.Entity != null;
			if (flag2)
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
			bool flag = this.mLoadNameList.Count == 0;
			if (flag)
			{
				bool flag2 = base.Model.Entity != null;
				if (flag2)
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
				fs.Writer.Write(count);
				for (int i = 0; i < count; i++)
				{
					this.ClipData[i].Save(fs);
				}
				result = true;
			}
			return result;
		}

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

		private bool SetAnimDataState()
		{
			Animation parasitiferAnimation = this.GetParasitiferAnimation();
			bool flag = null == parasitiferAnimation;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				STModelSkeleton skeleton = this.GetSkeleton();
				bool flag2 = skeleton == null;
				if (flag2)
				{
					result = false;
				}
				else
				{
					AnimationClip animationClip = null;
					for (int i = 0; i < this.ClipData.Count; i++)
					{
						STModelAnimationData stmodelAnimationData = this.ClipData[i];
						bool flag3 = !string.IsNullOrEmpty(stmodelAnimationData.AnimName);
						if (flag3)
						{
							this.mAnimDic.TryGetValue(stmodelAnimationData.AnimName, out animationClip);
							bool flag4 = null != animationClip;
							if (flag4)
							{
								this.SetAnimationClip(parasitiferAnimation, animationClip, stmodelAnimationData, skeleton);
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
