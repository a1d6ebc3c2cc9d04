namespace LORVETRO
{
	/// <summary>
	/// characterId 0 marks a scene ornament.
	/// </summary>
	public class UIInteractiveOrnament : UIInteractiveItem
	{
		public int characterId; // 神灵id 为0时 表示 场景饰品 
		public int ornamentPlot; // 剧情信息 
	}
}
