/*
 * Stores one clip's settings for an owning STModelAnimationData: a clip name, a fade time that
 * starts at 0.3 and a weight that starts at 1, along with text prefixes for those settings and for
 * layer and mix type.
 */
using UnityEngine;

namespace Stars
{
	[STDisplayName("模型动作片段数据")]
	public class STModelAnimationClipData
	{
		public const string Format_AnimClipName = "AnimClipName: ";

		public const string Format_FadeTime = "AnimFadeTime: ";

		public const string Format_Layer = "AnimLayer: ";

		public const string Format_MixType = "AnimMixType: ";

		public const string Format_Weight = "AnimWeight: ";

		protected string mAnimClipName = string.Empty;

		protected float mFadeTime = 0.3f;

		protected STModelAnimationData mParent;

		protected float mWeight = 1f;

		public STModelAnimationClipData(STModelAnimationData parent)
		{
			this.mParent = parent;
		}

		public void Clear()
		{
		}
	}
}
