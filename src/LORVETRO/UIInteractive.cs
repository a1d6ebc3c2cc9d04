/*
 * A navigation node holding grid coordinates, links to its four neighbours and three event
 * delegates. PitchOn and Use run their delegate when one is set; PitchOn clears HasUse and Use
 * sets it. SetScrollMode picks how a list scrolls to reach this node.
 */
using UnityEngine;

namespace LORVETRO
{
	public class UIInteractive : MonoBehaviour
	{
		public bool HasUse { get; set; }

		public bool editable { get; set; }

		public void PitchOn()
		{
			if (this.pitchOn != null)
			{
				this.pitchOn.Execute();
			}
			this.HasUse = false;
		}

		public void Use()
		{
			if (this.use != null)
			{
				this.use.Execute();
			}
			this.HasUse = true;
		}

		public void EndPitchOn()
		{
			if (this.endPitchOn != null)
			{
				this.endPitchOn.Execute();
			}
		}

		public void SetScrollMode(int index, int numPage, int count)
		{
			// Example with numPage 5 and count 20: indexes up to 5 give Top, 15 and above give
			// Bottom, and 6 to 14 give AutoCenter.
			if (index <= numPage)
			{
				this.scrollMode = EScrollMode.Top;
				return;
			}
			if (index >= count - numPage)
			{
				this.scrollMode = EScrollMode.Bottom;
				return;
			}
			this.scrollMode = EScrollMode.AutoCenter;
		}

		public bool defaultFocus;

		public uint id;

		[Header("UI坐标")]
		public int x;

		public int y;

		[Header("上下左右")]
		public UIInteractive left;

		public UIInteractive right;

		public UIInteractive up;

		public UIInteractive down;

		[Header("事件")]
		public EventDelegate pitchOn;

		public EventDelegate use;

		public EventDelegate endPitchOn;

		public EScrollMode scrollMode;
	}
}
