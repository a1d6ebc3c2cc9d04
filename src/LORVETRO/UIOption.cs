/*
 * Base class for vertical option menus. Subclasses call CreateOption to clone template rows
 * stacked downward, and hover and focus update the highlighted row. On desktop, OK uses the
 * focused interactive and cancel closes the menu; in mobile mode Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	public class UIOption : UIBase
	{
		public GameObject optionTemplate;
		public Transform optionParent;
		
		/// <summary>
		/// Running layout offset, which starts at -200 and grows by each row's label height plus
		/// optionInterval.
		/// </summary>
		protected int optionHeight = -200;
		protected int optionInterval = 60;
		protected Vector3 optionPos = Vector3.zero;
		
		protected List<GameObject> allOption = new List<GameObject> ();
		protected List<GameObject> allOptionBg = new List<GameObject> ();
		
		public override void Init(params object[] data){
			base.Init (data);
			hasMask = true;
	    }

		protected override void InitHandheld(){
			base.InitHandheld ();
			optionInterval = 70;
		}

		void Update(){
			if (FTConfig.MobileMode) {
				return;
			}
			
			InputKey ();
			if (InputService.CheckUIOK() && nowUIInteractive) {
				nowUIInteractive.Use ();
			}
			
			if (InputService.CheckUICancel()) {
				Close();
			}
		}

		protected GameObject CreateOption(string goName,string content){
			GameObject go = GameObject.Instantiate (optionTemplate) as GameObject;
			go.name = goName;
			go.SetActive (true);
			go.transform.SetParent (optionParent);
			
			UILabel uiL = FTHelper.FindChildNodeComponent<UILabel>(go,"text");
			uiL.text = content;

			GameObject bgGo = FTHelper.FindChildNode (go, "bg").gameObject;
			bgGo.SetActive (true);
			
			go.transform.localScale = Vector3.one;
			// With a label height of 40 and an interval of 60, the first row gives optionHeight
			// -100 and y = 150, and the next gives 0 and y = 50; each row sits 100 lower, centred
			// in its slot.
			int optionAddHeight = uiL.height + optionInterval;
			optionHeight += optionAddHeight;
			optionPos.y = -(optionHeight - optionAddHeight * 0.5f);
			go.transform.localPosition = optionPos;
			
			allOption.Add (go);
			allOptionBg.Add (bgGo);

			return go;
		}

		/// <summary>
		/// Colliders are found including inactive children, so no part of the row stays clickable.
		/// </summary>
		protected void DisableOption(GameObject optionGo){
			BoxCollider[] cols = optionGo.GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider col in cols) {
				col.enabled = false;
			}
			DisableSprite (optionGo,true,null);
			DisableLabel(optionGo,true);
		}

		public override void UIHoverOver(GameObject obj){
			UIInteractive ui = obj.GetComponent<UIInteractive>();
			HandleUIInteractive (ui);
		}

		public override void UIClick(GameObject obj){
			// Clicks are dropped while alphaEnd is false.
			if (!alphaEnd) {
				return;
			}
			base.UIClick (obj);
		}

		/// <summary>
		/// obj is the row's bg node; its normal and focus children are swapped, and the text label
		/// is found through the parent row.
		/// </summary>
		public override void UIFocus(GameObject obj, bool isFocus,bool pickOn){
			FTHelper.FindChildNode (obj, "normal").gameObject.SetActive (!isFocus);
			FTHelper.FindChildNode (obj, "focus").gameObject.SetActive (isFocus);
			Color color = isFocus ? FTConfig.uiPickOnColor : Color.white;
			FTHelper.FindChildNodeComponent<UILabel>(obj.transform.parent.gameObject, "text").color = color;
        }
	}
}
