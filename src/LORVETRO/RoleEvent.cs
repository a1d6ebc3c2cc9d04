/*
 * Interaction event for role characters. Once it has executed, it turns the hero and ShiLing
 * toward the character; on exit it re-lays out a parent UIGrid and may trigger NPC murmur
 * dialogue.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
	/// <summary>
	/// 角色事件
	/// </summary>
	public class RoleEvent : InteractiveEvent
	{
		public override void Trigger()
		{
			base.Trigger();

			if (isExecuted)
			{
                // 如果是杨蛙则让角色朝向
                Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                // Skipped when the hero is absent or is itself the character.
                if (hero && character != hero)
                {
                    hero.FaceToCharacter(character);
                }
                // 如果是时灵则让角色朝向
                ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                if (shiLing && character != shiLing)
                {
                    shiLing.FaceToCharacter(character);
                }
            }
		}

		public override void Exit()
		{
			base.Exit();

			// 如果父物体是表格，则重排。
			// 主要是与交互对象切换的时候排序发生偏移
			UIGrid grid = transform.parent.GetComponent<UIGrid>();
			// transform.parent must be non-null here; the reposition runs only when that parent
			// has a UIGrid.
			if (grid) grid.Reposition();

			if (isExecuted)
            {
                // 闲聊触发
                if (typeof(NPC).IsAssignableFrom(character.GetType()) && (character as NPC).AllowMurmur())
                {
                    GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.与角色对话离开, character.CharacterId);
                }
            }
		}
	}
}
