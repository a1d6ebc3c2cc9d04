/*
 * Offers to extend an ornament slot with an item: data[0] is the item id and data[1] the slot
 * count. It adds an option for the hero and for ShiLing when their slots are extendable, plus a
 * close option keyed by None. Trigger extends the chosen character's slots, removes the item from
 * the bag, plays a sound, shows a tip, refreshes the bag and records an achievement.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
	public class UIOptionSlot : UIOption
	{
		private uint itemId;
		private int slotNum;
		
		private List<UIInteractive> allInteractives = new List<UIInteractive>();
		
		private int yIndex = 0;

		public override void Init(params object[] data){
			base.Init (data);
			itemId = (uint)data [0];
			slotNum = (int)data [1];
			
			Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
			// The hero must exist, or this throws.
			if (hero.info.ornament.CheckSlotExtendable()) {
				CreateOption (hero.playerId);
			}
			ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
			if (shiLing != null && shiLing.info.ornament.CheckSlotExtendable())
            {
				CreateOption (shiLing.playerId);
			}
			CreateOption (EPlayerId.None);
			InteractiveUIInit (allInteractives, true);
		}

		private GameObject CreateOption(EPlayerId playerId){
			string closeContent = LocalizationService.GetUIText (EUIText.关闭);
			// The close row keeps an empty object name.
			string obName = "";
			if (playerId != EPlayerId.None) {
				obName = LocalizationService.GetCharacterName (TableService.GetCharacterTable ((uint)playerId));
				closeContent = LocalizationService.GetUIText(EUIString.扩展X饰品槽位, obName);
			}
			GameObject go = CreateOption (obName, closeContent);
			
			PlayerInfo info = sceneProxy.GetPlayerInfo (playerId);
			// For None, the short circuit skips reading info, which is never dereferenced for the
			// close row.
			if (playerId == EPlayerId.None || info.ornament.CheckSlotExtendable()) {
				UIInteractive ui = FTHelper.FindChildNode (go, "bg").GetOrAddComponent<UIInteractive> ();
				ui.y = yIndex;
				// The player id is stored as uint and cast back in Trigger; None marks the close
				// row.
				ui.id = (uint)playerId;
				RegisterAllEvent (ui);
				allInteractives.Add (ui);
				yIndex++;
			} else {
				DisableOption (go);
			}
			return go;
		}

		public override void Trigger(GameObject obj){
			EPlayerId playerId = (EPlayerId)obj.GetComponent<UIInteractive> ().id;
			if (playerId != EPlayerId.None) {
				// For a time-soul id, both fixed characters get the slots, and the second one only
				// when its info exists.
				if(FTHelper.IsTimeSoul((int)playerId)){
					sceneProxy.GetPlayerInfo(EPlayerId.红莲).ornament.ExtendSlot(slotNum);
					PlayerInfo leaf = sceneProxy.GetPlayerInfo(EPlayerId.浮叶);
					if(leaf != null){
						leaf.ornament.ExtendSlot(slotNum);
					}
				}else{
					sceneProxy.GetPlayerInfo(playerId).ornament.ExtendSlot(slotNum);
				}
				
				// Removes the used item from the consumable bag, passing slotNum along with
				// itemId.
				GameFacade.GetBagMgr().DecreaseItemInBag (itemId, slotNum, EItemType.消耗);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(316, 1f, false, EAudioType.音效, 0f);

				string cName = LocalizationService.GetCharacterName (TableService.GetCharacterTable ((uint)playerId));
				string content = LocalizationService.GetUIText (EUIString.X饰品槽位加Y, cName, slotNum);
                Game.Get().SendNotification(Message.CV_TIPTEXT_SHOW, content, null);
                Game.Get().SendNotification(Message.UI_BAG_REFRESH, null, null);
				SaveService.UpdateAchievement (EAchievement.第一次扩展饰品槽);
			}
			// Closes the menu whether a character or close was chosen.
			Close ();
		}
	}
}
