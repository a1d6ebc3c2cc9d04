namespace LORVETRO
{
	public class UIInteractiveResource : UIInteractiveItem
	{
		public int characterId; //角色Id 为0是 表示技能资源 
	}
}
