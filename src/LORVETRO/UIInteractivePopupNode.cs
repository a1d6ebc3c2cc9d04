/*
 * A navigation node that adds a popup reference, a key map function and an isOkCancel flag to
 * UIInteractive.
 */
namespace LORVETRO
{
	public class UIInteractivePopupNode : UIInteractive
	{
		public EKeyMapFunction keyMapFunction;

		public UIFTPopup popup;

		public bool isOkCancel;
	}
}
