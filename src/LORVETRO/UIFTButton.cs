/*
 * Makes a GameObject a clickable button. Awake ensures a BoxCollider2D; the Register methods hook
 * the object into a UICommon and store the callbacks. Click runs those callbacks only while the
 * object is active and its collider is enabled.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
	public class UIFTButton : MonoBehaviour
	{
		public UIFTButton.ButtonAction goTrigger { get; set; }

		public Action trigger { get; set; }

		protected virtual void Awake()
		{
			this.boxCollider = base.transform.GetOrAddComponent<BoxCollider2D>();
		}

		public void Display(bool flag)
		{
			base.gameObject.SetActive(flag);
		}

		public virtual bool AllowClick
		{
			get
			{
				return base.gameObject.activeSelf && this.boxCollider.enabled;
			}
		}

		/// <summary>
		/// With setCollider false this does nothing in the base class.
		/// </summary>
		public virtual void Active(bool flag, bool setCollider = true)
		{
			if (setCollider)
			{
				this.boxCollider.enabled = flag;
			}
		}

		public virtual void Focus(bool isFocus)
		{
			// Scales the whole transform to FTConfig.uiFocusScale while focused and back to 1
			// otherwise.
			base.transform.localScale = Vector3.one * (isFocus ? FTConfig.uiFocusScale : 1f);
		}

		public void RegisterMouseClick(UICommon uiBase, Action action)
		{
			uiBase.RegisterClick(base.gameObject, "UIClick", null, null);
			this.trigger = action;
		}

		public void RegisterMouseEvent(UICommon uiBase, Action action = null)
		{
			uiBase.RegisterMouseEvent(base.gameObject);
			this.trigger = action;
		}

		public void RegisterMouseEventWithArgs(UICommon uiBase, UIFTButton.ButtonAction action)
		{
			uiBase.RegisterMouseEvent(base.gameObject);
			this.goTrigger = action;
		}

		/// <summary>
		/// Runs the parameterless trigger first, then goTrigger with this GameObject; both run when
		/// both have been set.
		/// </summary>
		public virtual void Click()
		{
			if (!this.AllowClick)
			{
				return;
			}
			Action action = this.trigger;
			if (action != null)
			{
				action();
			}
			UIFTButton.ButtonAction goTrigger = this.goTrigger;
			if (goTrigger == null)
			{
				return;
			}
			goTrigger(base.gameObject);
		}

		public BoxCollider2D boxCollider;

		public delegate void ButtonAction(GameObject go);
	}
}
