/*
 * Builds the guide tab: one list entry per opened guide, up to 挑战guide, each paired with an
 * instance of the GuideItem prefab under textureParent. Init creates the grid scroll before
 * base.Init, then fills the list and guideDic, which maps each guide id to its instance. PickOn
 * shows the focused guide's instance and scrolls the list to it. EndPickOn hides that instance
 * again, so only the picked guide stays active.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 引导
	/// </summary>
	public class UIGuideInfo : UITabListChild
	{
		[Header("引导")]
		public Transform textureParent;

		public override void Init(params object[] data)
		{
			itemGridScroll = CreateGridScroll(ParentFrame.leftGridTransArr[1]);
			FTConfig.SetGoScale(textureParent);
			base.Init(data);

			GameObject prefab = ResourceMgr.GetGameObject("Prefabs/UI/GuideItem.prefab", textureParent, "GuideTemplate");
			int i = 0;
			foreach (var item in sceneProxy.OpenData.guideOpenList)
			{
				EGameGuide guideId = (EGameGuide)item;
				if (guideId <= EGameGuide.挑战guide)
				{
					// The label text id is the guide id plus 1000 as an EUIText. i counts only the
					// guides that pass the filter, so grid indices stay contiguous.
					InitGridItem(LocalizationService.GetUIText((EUIText)guideId + 1000), (uint)guideId, i);
					i++;
					var go = GameObject.Instantiate(prefab);
					go.name = guideId + "";
					Transform goTran = go.transform;
					goTran.SetParent(textureParent);
					goTran.localPosition = Vector3.zero;
					goTran.localScale = Vector3.one;
					go.GetComponent<UIGuideItem>().Init(guideId);
					// Dictionary.Add throws on a repeated key, so each guide id may appear only
					// once in guideOpenList.
					guideDic.Add(guideId, go);
				}
			}
			InteractiveUIInit(itemGridScroll.interactiveList);
			itemGridScroll.ReposInteractivsScroll();
			CloseUI();
		}

		protected override void InitHandheld()
		{
			handheldItemWidth = 450;
			base.InitHandheld();
		}

		public override void PickOn(GameObject obj)
		{
			UIInteractive iteractive = obj.GetComponent<UIInteractive>();
			if (iteractive != null)
			{
				base.PickOn(obj);
				// The lookup expects iteractive.id to be a guide id that Init added; any other id
				// throws KeyNotFoundException.
				guideDic[(EGameGuide)iteractive.id].SetActive(true);
				itemGridScroll.Scroll(iteractive, false);
			}
		}

		public override void EndPickOn(GameObject obj)
		{
			UIInteractive iteractive = obj.GetComponent<UIInteractive>();
			if (iteractive != null)
			{
				base.EndPickOn(obj);
				guideDic[(EGameGuide)iteractive.id].SetActive(false);
			}
		}

		private Dictionary<EGameGuide, GameObject> guideDic = new Dictionary<EGameGuide, GameObject>();
	}
}
