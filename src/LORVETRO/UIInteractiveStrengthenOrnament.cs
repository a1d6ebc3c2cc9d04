/*
 * Ornament entry holding its entry-table row and level; it starts available.
 */
namespace LORVETRO
{
	/// <summary>
	/// 饰品项 
	/// </summary>
	public class UIInteractiveStrengthenOrnament : UIInteractive
	{
		public OrnamentEntryTable entryTable { get; set; }
		public int level;
		public bool available = true;
	}
}
