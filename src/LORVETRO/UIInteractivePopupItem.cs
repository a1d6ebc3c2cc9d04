/*
 * A navigation node for one popup row; UIFTPopup.Show adds it to each row label, setting
 * parentPopup to that popup and y to the row index.
 */
namespace LORVETRO
{
	public class UIInteractivePopupItem : UIInteractive
	{
		public UIFTPopup parentPopup;
	}
}
