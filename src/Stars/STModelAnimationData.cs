/*
 * Describes one named animation of a model's animation component. It keeps the full '&'-separated
 * path, takes the last segment of that path as the clip name, and also holds a split flag, a
 * length and a list of clip entries. SetAnimDataState asks the owning UEModelAnimation for the
 * skeleton's Animation and for the skeleton, and gives up if either is missing. Only after both
 * are found does it dispatch on the split flag. SearchName sets a visibility flag that isShow
 * reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
	[STDisplayName("模型动作数据")]
	public class STModelAnimationData
	{
		public const string Format_AnimName = "AnimName: ";

		public const string Format_ChildCount = "ChildCount: ";

		public const string Format_IsSplitAnim = "IsSplitAnim: ";

		protected string mAnimDataClipName = string.Empty;

		private List<STModelAnimationClipData> mAnimList = new List<STModelAnimationClipData>();

		protected float mAnimLength;

		protected string mAnimName = string.Empty;

		protected bool mIsSplitAnim;

		protected UEModelAnimation mParent;

		/// <summary>
		/// Visibility in search results. It starts true so that every entry shows until SearchName
		/// filters it.
		/// </summary>
		protected bool mSearchDisplay;

		public STModelAnimationData(UEModelAnimation parent)
		{
			this.mParent = parent;
			this.mSearchDisplay = true;
		}

		public void Clear()
		{
			this.AnimList.Clear();
		}

		/// <summary>
		/// Copies the names, split flag and length, then refills AnimList with the source's own
		/// clip objects, so both entries share the same clip instances. The parent and the search
		/// flag of this entry are kept.
		/// </summary>
		internal bool Clone(STModelAnimationData data)
		{
			this.mAnimName = data.mAnimName;
			this.mAnimDataClipName = data.mAnimDataClipName;
			this.mIsSplitAnim = data.mIsSplitAnim;
			this.mAnimLength = data.mAnimLength;
			this.AnimList.Clear();
			this.AnimList.AddRange(data.AnimList);
			return true;
		}

		public void CreateClipData(bool issplit)
		{
		}

		public string GetAnimNamePath()
		{
			return this.mAnimName;
		}

		internal bool IsClipNameValid(string clipname)
		{
			// Matches only when the animation is split and the name equals the clip name exactly,
			// so a non-split entry never matches.
			return this.mIsSplitAnim && clipname == this.mAnimDataClipName;
		}

		public bool isShow()
		{
			return this.mSearchDisplay;
		}

		public bool Load(UEBinaryFile fs, uint version)
		{
			return true;
		}

		internal bool NeedRelativeName(string path)
		{
			// True when the path contains either "Model&" or "MapRes&". For example,
			// "Model&Hero&Run" gives true and "Hero&Run" gives false.
			bool noResPrefix = !path.Contains("Model&") && !path.Contains("MapRes&");
			return !noResPrefix;
		}

		public void PlayAnim()
		{
		}

		public bool Save(UEBinaryFile fs)
		{
			return true;
		}

		public void SearchName(string searchpar)
		{
			if (string.IsNullOrEmpty(searchpar))
			{
				this.mSearchDisplay = true;
			}
			else
			{
				// Only the clip name is lowercased and the query is compared as given. For
				// example, "run" matches the clip "Run" but "Run" does not. A null or empty query
				// shows the entry.
				this.mSearchDisplay = this.AnimDataClipName.ToLower().Contains(searchpar);
			}
		}

		protected void SetAnimClipName(string pathname)
		{
			this.mAnimName = pathname;
			// Keeps the full path in mAnimName and takes the last non-empty '&' segment as the
			// clip name; "Model&Hero&Run&" gives "Run". A path with no non-empty segment yields an
			// index of -1 and throws.
			this.mAnimDataClipName = this.mAnimName.Split(new char[]
			{
				'&'
			}, StringSplitOptions.RemoveEmptyEntries)[this.mAnimName.Split(new char[]
			{
				'&'
			}, StringSplitOptions.RemoveEmptyEntries).Length - 1];
		}

		public bool SetAnimDataState()
		{
			bool result;
			if (string.IsNullOrEmpty(this.AnimName))
			{
				result = false;
			}
			else
			{
				Animation parasitiferAnimation = this.mParent.GetParasitiferAnimation();
				if (null == parasitiferAnimation)
				{
					result = false;
				}
				else
				{
					STModelSkeleton skeleton = this.mParent.GetSkeleton();
					if (skeleton == null)
					{
						result = false;
					}
					else
					{
						// Reached only with a non-empty name, an Animation and a skeleton all
						// present.
						if (this.mIsSplitAnim)
						{
							result = this.SetSplitState(parasitiferAnimation, skeleton);
						}
						else
						{
							result = this.SetNotSplitState(parasitiferAnimation, skeleton);
						}
					}
				}
			}
			return result;
		}

		protected void SetClipLength()
		{
		}

		private bool SetNotSplitState(Animation owneranim, STModelSkeleton sken)
		{
			bool result;
			// Succeeds only when at least one clip entry exists.
			if (this.AnimList.Count == 0)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		protected void SetPathName(string pathname)
		{
		}

		private bool SetSplitState(Animation owneranim, STModelSkeleton sken)
		{
			return true;
		}

		public string AnimDataClipName
		{
			get
			{
				return this.mAnimDataClipName;
			}
		}

		public float AnimLength
		{
			get
			{
				return this.mAnimLength;
			}
			set
			{
				this.mAnimLength = value;
			}
		}

		public List<STModelAnimationClipData> AnimList
		{
			get
			{
				return this.mAnimList;
			}
			set
			{
				this.mAnimList = value;
			}
		}

		public string AnimName
		{
			get
			{
				return this.mAnimName;
			}
			set
			{
				this.SetPathName(value);
			}
		}

		[STDisplayName("是否上下身分离")]
		public bool IsSplitAnim
		{
			get
			{
				return this.mIsSplitAnim;
			}
			set
			{
				// Only a real change rebuilds the clip data and reapplies the path, so assigning
				// the current value does nothing.
				if (value != this.mIsSplitAnim)
				{
					this.mIsSplitAnim = value;
					this.CreateClipData(this.mIsSplitAnim);
					this.SetPathName(this.mAnimName);
				}
			}
		}

		public UEModelAnimation Parent
		{
			get
			{
				return this.mParent;
			}
		}
	}
}
