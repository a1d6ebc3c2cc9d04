/*
 * Floating text tip. Init locates the "tip" node, its "content" label and the TweenPosition on
 * that node. Show fills the label, plays the tween forward and closes the view once the tween
 * finishes.
 */
namespace LORVETRO
{
    using UnityEngine;

    /// <summary>
    /// UIFloatTip.cs
    /// 文本浮动提示
    /// </summary>
    public class UIFloatTip : UIBase
    {
		UILabel desLabel;
		TweenPosition tweenPos;

		public override void Init(params object[] data)
        {

			Transform tip= FTHelper.FindChildNode(gameObject, "tip");
			desLabel = FTHelper.FindChildNodeComponent<UILabel>(tip.gameObject, "content");
			tweenPos = tip.GetComponent<TweenPosition>();
			// The tween ignores time scale, so the tip still moves and closes while Time.timeScale
			// is 0.
			tweenPos.ignoreTimeScale = true;
			tweenPos.useFixedUpdate = false;
			base.Init();
			useAlpha = false;
		}

		public void Show(string des, Color color)
		{
			desLabel.text = des;
			desLabel.color = color;
			tweenPos.enabled = true;
			tweenPos.PlayForward();
			tweenPos.SetOnFinished(() =>
			{
				Close();
			});
		}


    }
}
