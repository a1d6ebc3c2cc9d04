/*
 * Data holder for a player entry: player id, item type and equipped id.
 */
namespace LORVETRO
{
	/// <summary>
	/// 角色type
	/// </summary>
	public class UIInteractivePlayer : UIInteractive
	{
		public EPlayerId playerId;
		public bool isShiLing;
		public EItemType itemType;
		public uint equipedId;
	}
}
