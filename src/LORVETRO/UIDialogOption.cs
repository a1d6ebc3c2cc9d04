using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	public class UIDialogOption : MonoBehaviour
	{
		private SceneProxy sceneProxy;

		public UIDialog uiDialog;

		public DialogInfo dialogInfo;

		public GameObject optionTemplate;

		public GameObject attributeIconTmplate;

		public GameObject missionIconTmplate;

		public int currentOptionIndex = -1;

		public int defaultDloseOptionIndex = -1;

		public List<DialogOptionTable> allOptionList = new List<DialogOptionTable>();

		private List<GameObject> allOption = new List<GameObject>();

		private List<GameObject> allOptionBg = new List<GameObject>();

		private GameObject optionGo;

		private int wordWidth = 40;

		private int optionSpace = 60;

		public GameObject currentOption;

		private List<int> disableOptionIndexList;

		public List<DialogOptionTable> optionList;

		public void Awake()
		{
			sceneProxy = (Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy);

			if (FTConfig.HandheldMode)
			{
				optionSpace = 75;
			}
		}

		public void LoadOption()
		{
			allOptionList.Clear();
			optionList.Clear();
			allOption.Clear();
			allOptionBg.Clear();

			Dictionary<uint, IConfig> dataDic = Stars.ConfigDataManager.GetDataDictionary<DialogOptionTable>();
			foreach (KeyValuePair<uint, IConfig> item in dataDic)
			{
				DialogOptionTable dialogOptionTable = (DialogOptionTable)item.Value;
				string dialogIdPre = dialogOptionTable.dialogIdPre;
				if (!string.IsNullOrEmpty(dialogIdPre) && dialogIdPre.Contains(dialogInfo.dialogId.ToString() ?? ""))
				{
					string[] array = dialogOptionTable.dialogIdPre.Split(';');
					if (array != null && array.Length > 0)
					{
						string[] array2 = array;
						foreach (string text in array2)
						{
							if (uint.Parse(text) == dialogInfo.dialogId)
							{
								allOptionList.Add(dialogOptionTable);

								break;
							}
						}
					}
				}
			}
		}

		public void InitOption()
		{
			Vector3 zero = Vector3.zero;
			optionGo = new GameObject();
			optionGo.name = "对话" + dialogInfo.dialogId + "选项";
			optionGo.transform.SetParent(base.transform);
			optionGo.transform.localPosition = Vector3.zero;
			optionGo.transform.localScale = Vector3.one;
			optionList = new List<DialogOptionTable>();
			List<DialogOptionTable> list = FilterOptionTable();
			List<DialogOptionTable> list2 = new List<DialogOptionTable>();
			disableOptionIndexList = new List<int>();
			defaultDloseOptionIndex = -1;
			uint num = 0u;
			foreach (DialogOptionTable item in list)
			{
				if (CheckOptionTime(item))
				{
					bool flag = true;
					bool flag2 = item.repeatable == 1;
					if (!flag2)
					{
						if (sceneProxy.CheckOptionChoosed(item.id, flag2))
						{
							flag = false;
						}
					}
					else if (CheckOptionEnable(item) && ParseNext(item)[0] == 0)
					{
						list2.Add(item);
						flag = false;
					}
					if (flag)
					{
						optionList.Add(item);
					}
				}
			}
			if (list2.Count > 0)
			{
				if (list2.Count == 1)
				{
					num = list2[0].id;
				}
				optionList.AddRange(list2);
			}
			float num2 = 0f;
			for (int i = 0; i < optionList.Count; i++)
			{
				DialogOptionTable dialogOptionTable = optionList[i];

				string text = LocalizationService.GetDialogOptionText(dialogOptionTable);

				if (optionList.Count > 1)
				{
					text = i + 1 + "." + text;
				}
				bool flag3 = CheckOptionEnable(dialogOptionTable);
				if (!flag3)
				{
					disableOptionIndexList.Add(i);
				}
				bool selected = sceneProxy.CheckOptionChoosed(dialogOptionTable.id, dialogOptionTable.repeatable == 1);
				GameObject gameObject = CreateOption(dialogOptionTable, text, flag3, selected);

				float num3 = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "text").localSize.y + (float)optionSpace;

				num2 += num3;
				zero.y = -(num2 - num3 * 0.5f);
				gameObject.transform.localPosition = zero;
				if (dialogOptionTable.id == num)
				{
					defaultDloseOptionIndex = i;
				}
			}
			optionGo.transform.localPosition = new Vector3(0f, num2 * 0.5f + 100f, 0f);
		}

		private GameObject CreateOption(DialogOptionTable optionTable, string text, bool enable, bool selected)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(optionTemplate);
			gameObject.name = optionTable.id.ToString() ?? "";
			gameObject.SetActive(value: true);
			gameObject.transform.SetParent(optionGo.transform);
			FTConfig.AddLabelMono(gameObject);

			Transform transform = FTHelper.FindChildNode(gameObject, "icon");
			int attributePrefix = GetAttributePrefix(transform, optionTable);
			GetAttributeSuffix(transform, optionTable);
			UILabel uILabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "text");

			uILabel.text = text;
			if (attributePrefix > 0)
			{
				int num = 1 + 2 * (attributePrefix - 1);
				uILabel.transform.localPosition = new Vector3((float)(-wordWidth * num - 20), 0f, 0f);
				uILabel.width -= num * wordWidth * 2;
			}
			else
			{
				uILabel.transform.localPosition -= new Vector3((float)(wordWidth / 2), 0f, 0f);
			}
			float num2 = -475f;
			float num3 = 0f;
			float y = uILabel.localSize.y;
			GameObject gameObject2;
			if (y <= (float)wordWidth)
			{
				gameObject2 = FTHelper.FindChildNode(gameObject, "1").gameObject;
			}
			else if (y <= (float)(wordWidth * 2))
			{
				gameObject2 = FTHelper.FindChildNode(gameObject, "2").gameObject;
			}
			else
			{
				gameObject2 = FTHelper.FindChildNode(gameObject, "3").gameObject;
			}
			gameObject2.SetActive(value: true);

			if (FTConfig.MobileMode)
			{
				uiDialog.RegisterPress(gameObject2, "OptionPress", this, gameObject);
				uiDialog.RegisterRelease(gameObject2, "OptionRelease", this, gameObject);
			}
			else
			{
				uiDialog.RegisterMouseHoverOver(gameObject2, "OptionHover", this, gameObject);
				uiDialog.RegisterClick(gameObject2, "OptionAction", this);
			}

			GetMissionSuffix(gameObject.transform, optionTable, num2, num3);
			gameObject.transform.localScale = Vector3.one;
			if (!enable)
			{
				DisableOption(gameObject);
			}
			else if (selected)
			{
				Color color = new Color(0.47058824f, 0.6117647f, 0.7882353f, 1f);
				FTHelper.FindChildNodeComponent<UILabel>(gameObject, "text").color = color;
			}
			allOption.Add(gameObject);
			allOptionBg.Add(gameObject2);

			return gameObject;
		}

		private List<DialogOptionTable> FilterOptionTable()
		{
			List<DialogOptionTable> list = new List<DialogOptionTable>();
			foreach (DialogOptionTable item in allOptionList)
			{
				bool flag = true;
				string triggerCondition = item.triggerCondition;
				if (!string.IsNullOrEmpty(triggerCondition))
				{
					if (sceneProxy.CurrentChapter == EChapter.试玩)
					{
						flag = false;
					}
					else
					{
						bool flag2 = true;
						string[] array = null;
						if (triggerCondition.Contains("#"))
						{
							flag2 = false;
							flag = false;
							array = triggerCondition.Split('#');
						}
						else if (triggerCondition.Contains("|"))
						{
							flag2 = true;
							array = triggerCondition.Split('|');
						}
						if (array == null)
						{
							array = new string[1]
							{
								triggerCondition
							};
						}
						string[] array2 = array;
						foreach (string text in array2)
						{
							bool flag4 = true;
							string[] array3 = text.Split(',');
							if (array3[0] == "task")
							{
								int missionId = int.Parse(array3[1]);
								int num = int.Parse(array3[2]);
								bool flag5 = num == 1;
								bool flag6 = sceneProxy.CheckMissionFinished(missionId);
								if (flag5 != flag6)
								{
									flag4 = false;
								}
								else if (num == -1 && !GameFacade.GetTrackMgr().trackMission.ContainMission(missionId))
								{
									flag4 = false;
								}
							}
							else if (array3[0] == "branch")
							{
								int groupId = int.Parse(array3[1]);
								bool flag7 = int.Parse(array3[2]) != 0;
								bool flag8 = GameFacade.GetTrackMgr().trackMission.CheckMissionGroupClosed(groupId);
								if (flag7 != flag8)
								{
									flag4 = false;
								}
							}
							else if (array3[0] == "item")
							{
								uint itemId = uint.Parse(array3[1]);
								bool flag9 = int.Parse(array3[2]) != 0;
								bool flag10 = GameFacade.GetBagMgr().HasItem(itemId, 1);
								if (flag9 != flag10)
								{
									flag4 = false;
								}
							}
							else if (array3[0] == "attributeChangeable" && int.Parse(array3[1]) != 0 != sceneProxy.saveData.allowStyleAttributeSetting)
							{
								flag4 = false;
							}
							if (flag2)
							{
								if (!flag4)
								{
									flag = false;
									break;
								}
								continue;
							}
							if (flag4)
							{
								flag = true;
								break;
							}
						}
					}
				}
				if (flag)
				{
					string triggerState = item.chapterCondition;
					flag = sceneProxy.CheckChapter(triggerState);
				}
				if (flag)
				{
					ETimePeriod triggerTimePeriod = (ETimePeriod)(int)item.triggerTimePeriod;
					flag = (triggerTimePeriod == 0 || triggerTimePeriod == sceneProxy.CurrentTimePeriod);
				}
				if (flag && item.id == 10064 && FTConfig.IsDemo)
				{
					flag = false;
				}
				if (flag)
				{
					list.Add(item);
				}
			}
			return list;
		}

		private int GetAttributePrefix(Transform parent, DialogOptionTable optionTable)
		{
			int num = 0;
			string text = optionTable.attributeCondition.Trim();
			if (!string.IsNullOrEmpty(text))
			{
				if (text.Contains("#"))
				{
					string[] array = text.Split('#');
					foreach (string condStr in array)
					{
						GameObject gameObject = InitConditionPrefix(condStr, parent, num);
						if (num > 0)
						{
							FTHelper.FindChildNodeComponent<UILabel>(gameObject, "link").text = "|";
						}
						num++;
					}
				}
				else if (text.Contains("|"))
				{
					string[] array2 = text.Split('|');
					foreach (string condStr2 in array2)
					{
						GameObject gameObject2 = InitConditionPrefix(condStr2, parent, num);
						if (num > 0)
						{
							FTHelper.FindChildNodeComponent<UILabel>(gameObject2, "link").text = "+";
						}
						num++;
					}
				}
				else
				{
					InitConditionPrefix(text, parent, num);
					num++;
				}
			}
			string text2 = optionTable.attributeBuff.Trim();
			if (!string.IsNullOrEmpty(text2))
			{
				PrefixAttribute prefixAttribute = new PrefixAttribute
				{
					parent = parent,
					atlasName = "属性图标"
				};
				string[] array3 = text2.Split(',');
				int num2 = int.Parse(array3[0]);
				int num3 = int.Parse(array3[1]);
				if (num2 <= 6)
				{
					EAttributeType eAttributeType = (EAttributeType)num2;
					prefixAttribute.iconName = (eAttributeType.ToString() ?? "");
					prefixAttribute.attributeContent = LocalizationService.GetUIText(EUIText.提升);
				}
				else if (num2 == 7)
				{
					prefixAttribute.attributeContent = "好感度提升";
				}
				prefixAttribute.index = num;
				InitAttributePrefix(prefixAttribute);
				num++;
			}
			return num;
		}

		private GameObject InitConditionPrefix(string condStr, Transform parent, int index)
		{
			string[] array = condStr.Split(',');
			EAttributeType none = EAttributeType.None;
			PrefixAttribute prefixAttribute = new PrefixAttribute
			{
				parent = parent,
				index = index
			};
			int num = int.Parse(array[0]);
			if (num <= 6)
			{
				int num2 = int.Parse(array[1]);
				none = (EAttributeType)num;
				prefixAttribute.iconName = (none.ToString() ?? "");
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.attributeContent = num2.ToString() ?? "";
				prefixAttribute.goName = (none.ToString() ?? "");
			}
			else if (num == 7)
			{
				uint itemId = uint.Parse(array[1]);
				int num3 = int.Parse(array[2]);
				prefixAttribute.attributeContent = num3.ToString() ?? "";
				prefixAttribute.itemId = itemId;
				prefixAttribute.goName = "物品";
			}
			else if (num == 8)
			{
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.iconName = "钱币";
				prefixAttribute.attributeContent = array[1];
				prefixAttribute.goName = "金币";
			}
			else if (num == 9)
			{
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.iconName = "hp";
				prefixAttribute.attributeContent = array[1];
				prefixAttribute.goName = "hp";
			}
			return InitAttributePrefix(prefixAttribute);
		}

		private GameObject InitAttributePrefix(PrefixAttribute prefixAttribute)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(attributeIconTmplate);
			gameObject.name = prefixAttribute.goName;
			if (prefixAttribute.itemId > 0)
			{
				UITexture uITexture = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "texture");
				FTConfig.SetItemTexture(uITexture, prefixAttribute.itemId);
				uITexture.gameObject.SetActive(value: true);
			}
			else
			{
				UISprite uISprite = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "icon");
				UIAtlas atlasRelative = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetAtlasRelative(prefixAttribute.atlasName);
				if (atlasRelative != null)
				{
					uISprite.atlas = atlasRelative;
				}
				uISprite.spriteName = prefixAttribute.iconName;
				uISprite.gameObject.SetActive(value: true);
			}
			UILabel uILabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "num");
			uILabel.fontSize = prefixAttribute.textSize;
			uILabel.text = prefixAttribute.attributeContent;
			gameObject.transform.SetParent(prefixAttribute.parent);
			gameObject.transform.localPosition = new Vector3(330 - 125 * prefixAttribute.index, 0f, 0f);
			gameObject.transform.localScale = Vector3.one;
			gameObject.SetActive(value: true);
			FTConfig.AddLabelMono(gameObject);
			return gameObject;
		}

		private void GetAttributeSuffix(Transform parent, DialogOptionTable optionTable)
		{
			string text = null;
			string text2 = "";
			switch (ParseNext(optionTable)[0])
			{
				case 2:
					text = "交易";
					text2 = LocalizationService.GetUIText(EUIText.交易);
					break;
				case 3:
					text = "强化";
					text2 = LocalizationService.GetUIText(EUIText.强化);
					break;
				case 4:
					text = "炼金";
					text2 = LocalizationService.GetUIText(EUIText.炼金);
					break;
			}
			if (text != null)
			{
				Color clear = Color.white;
				GameObject gameObject = UnityEngine.Object.Instantiate(attributeIconTmplate);
				gameObject.name = text;
				UISprite uISprite = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "icon");
				uISprite.spriteName = text;
				uISprite.color = clear;
				uISprite.gameObject.SetActive(value: true);
				UILabel uILabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "num");
				uILabel.text = text2;
				uILabel.color = clear;
				if (SaveService.Language == ELanguageName.英语)
				{
					uILabel.gameObject.SetActive(value: false);
				}
				gameObject.transform.SetParent(parent);

				gameObject.transform.localPosition = new Vector3(320f, 0f, 0f);

				gameObject.transform.localScale = Vector3.one;
				gameObject.SetActive(value: true);
				FTConfig.AddLabelMono(gameObject);
			}
		}

		private void GetMissionSuffix(Transform parent, DialogOptionTable optionTable, float posX, float posY)
		{
			string text = null;
			if (optionTable.missionIcon == 1)
			{
				text = "主线";
			}
			else if (optionTable.missionIcon == 2)
			{
				text = "支线";
			}
			if (text != null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(missionIconTmplate);
				FTHelper.FindChildNode(gameObject, text).gameObject.SetActive(value: true);
				gameObject.transform.SetParent(parent);
				gameObject.transform.localPosition = new Vector3(posX, posY, 0f);
				gameObject.transform.localScale = Vector3.one;
				gameObject.SetActive(value: true);
			}
		}

		private bool CheckOptionTime(DialogOptionTable optionTable)
		{
			ETimePeriod triggerTimePeriod = (ETimePeriod)(int)optionTable.triggerTimePeriod;
			if (triggerTimePeriod != 0 && triggerTimePeriod != sceneProxy.CurrentTimePeriod)
			{
				return false;
			}
			return true;
		}

		private bool CheckOptionEnable(DialogOptionTable optionTable)
		{
			string text = optionTable.attributeCondition.Trim();
			if (string.IsNullOrEmpty(text))
			{
				return true;
			}
			if (text.Contains("#"))
			{
				string[] array = text.Split('#');
				string[] array2 = array;
				foreach (string condStr in array2)
				{
					if (CheckOptionCondtionEnable(condStr))
					{
						return true;
					}
				}
				return false;
			}
			if (text.Contains("|"))
			{
				string[] array3 = text.Split('|');
				string[] array4 = array3;
				foreach (string condStr2 in array4)
				{
					if (!CheckOptionCondtionEnable(condStr2))
					{
						return false;
					}
				}
				return true;
			}
			return CheckOptionCondtionEnable(text);
		}

		private bool CheckOptionCondtionEnable(string condStr)
		{
			bool result = true;
			string[] array = condStr.Split(',');
			int num = int.Parse(array[0]);
			if (num <= 6)
			{
				EAttributeType attrType = (EAttributeType)int.Parse(array[0]);
				int num2 = int.Parse(array[1]);
				if (sceneProxy.GetStyleAttribute(attrType) < num2)
				{
					result = false;
				}
			}
			else if (num == 7)
			{
				uint itemId = uint.Parse(array[1]);
				int requireNum = int.Parse(array[2]);
				result = GameFacade.GetBagMgr().HasItem(itemId, requireNum);
			}
			else if (num == 8)
			{
				int num3 = int.Parse(array[1]);
				result = (sceneProxy.PlayerData.goldCoin >= num3);
			}
			else if (num == 9)
			{
				int num4 = int.Parse(array[1]);
				Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
				result = (hero != null && hero.info.attr.HP > num4);
			}
			return result;
		}

		private void CheckOptionBuff(DialogOptionTable optionTable)
		{
			string text = optionTable.attributeBuff.Trim();
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			string[] array = text.Split(',');
			int num = int.Parse(array[0]);
			if (num <= 6)
			{
				EAttributeType attrType = (EAttributeType)num;
				int value = int.Parse(array[1]);
				sceneProxy.SetStyleAttribute(attrType, value);
			}
			else if (num == 7)
			{
				int id = int.Parse(array[1]);
				int count = int.Parse(array[2]);
				sceneProxy.AddHaoGanDu(id, count);
			}
		}

		private int[] ParseNext(DialogOptionTable optionTable)
		{
			string[] array = optionTable.dialogIdNext.Split(',');
			int[] array2 = new int[2];
			array2[0] = int.Parse(array[0]);
			if (array.Length == 2)
			{
				array2[1] = int.Parse(array[1]);
			}
			return array2;
		}

		private void DisableOption(GameObject optionGo)
		{
			BoxCollider2D[] componentsInChildren = optionGo.GetComponentsInChildren<BoxCollider2D>(includeInactive: true);
			foreach (BoxCollider2D boxCollider2D in componentsInChildren)
			{
				boxCollider2D.enabled = false;
			}
			uiDialog.DisableSprite(optionGo, isReset: true, "IgnoreFocus");
			uiDialog.DisableLabel(optionGo, isReset: true);
		}

		public void LastOption()
		{
			if (disableOptionIndexList.Count >= optionList.Count)
			{
				return;
			}
			currentOptionIndex--;
			if (currentOptionIndex < 0)
			{
				currentOptionIndex = optionList.Count - 1;
			}
			if (disableOptionIndexList.Contains(currentOptionIndex))
			{
				LastOption();
			}
			else
			{
				SetCurrentOption(currentOptionIndex, playAudio: true);
			}
		}

		public void NextOption()
		{
			if (disableOptionIndexList.Count >= optionList.Count)
			{
				return;
			}
			currentOptionIndex++;
			if (currentOptionIndex >= optionList.Count)
			{
				currentOptionIndex = 0;
			}
			if (disableOptionIndexList.Contains(currentOptionIndex))
			{
				NextOption();
			}
			else
			{
				SetCurrentOption(currentOptionIndex, playAudio: true);
			}
		}

		public void SetCurrentOption(int index, bool playAudio)
		{
			for (int i = 0; i < allOptionBg.Count; i++)
			{
				if (!disableOptionIndexList.Contains(i))
				{
					FTHelper.FindChildNode(allOptionBg[i], "normal").gameObject.SetActive(value: true);
					FTHelper.FindChildNode(allOptionBg[i], "focus").gameObject.SetActive(value: false);
					GameObject gameObject = allOptionBg[i].transform.parent.gameObject;
					UILabel uILabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "text");
					if ((Color)uILabel.color == FTConfig.uiPickOnColor)
					{
						uILabel.color = Color.white;
					}
					GameObject gameObject2 = FTHelper.FindChildNode(gameObject, "icon").gameObject;
					FTHelper.SetUIWidgetColor<UILabel>(gameObject2, Color.white);
					FTHelper.SetUIWidgetColor<UISprite>(gameObject2, Color.white);
					FTHelper.SetUIWidgetColor<UITexture>(gameObject2, Color.white);
				}
			}
			FTHelper.FindChildNode(allOptionBg[index], "normal").gameObject.SetActive(value: false);
			FTHelper.FindChildNode(allOptionBg[index], "focus").gameObject.SetActive(value: true);
			GameObject gameObject3 = allOptionBg[index].transform.parent.gameObject;
			UILabel uILabel2 = FTHelper.FindChildNodeComponent<UILabel>(gameObject3, "text");
			if ((Color)uILabel2.color == Color.white)
			{
				uILabel2.color = FTConfig.uiPickOnColor;
			}
			GameObject gameObject4 = FTHelper.FindChildNode(gameObject3, "icon").gameObject;
			FTHelper.SetUIWidgetColor<UILabel>(gameObject4, FTConfig.uiPickOnColor);
			FTHelper.SetUIWidgetColor<UISprite>(gameObject4, FTConfig.uiPickOnColor);
			FTHelper.SetUIWidgetColor<UITexture>(gameObject4, FTConfig.uiPickOnColor);
			if (playAudio)
			{
				Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(316u, 1f, loop: false, EAudioType.音效, 0f);
			}
			currentOption = allOption[index];
		}

		public void OptionHover(GameObject go)
		{
			int num = int.Parse(go.name);
			int num2 = -1;
			for (int i = 0; i < optionList.Count; i++)
			{
				if (optionList[i].id == num)
				{
					num2 = i;
					break;
				}
			}
			if (num2 >= 0)
			{
				if (!disableOptionIndexList.Contains(num2))
				{
					bool flag = currentOptionIndex != num2;
					currentOptionIndex = num2;
					SetCurrentOption(currentOptionIndex, flag);
				}
			}
		}

		public void OptionPress(GameObject go)
		{
			OptionHover(go);
		}

		public void OptionRelease(GameObject go)
		{
			OptionAction();
		}

		public void OptionAction()
		{
			if (!(currentOption == null))
			{
				GameObject gameObject = currentOption;
				currentOption = null;
				uint num = uint.Parse(gameObject.name);
				DialogOptionTable dialogOptionTable = TableService.GetDialogOptionTable(num);
				bool flag = dialogOptionTable.repeatable == 1;
				if (!flag)
				{
					sceneProxy.SaveDialogOption(num, flag);
				}
				Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("对话选项：" + num);
				GameFacade.GetTrackMgr().CheckMission(EMissionCondition.NPC对话, EDialogType.对话选项, dialogOptionTable.id);
				int[] array = ParseNext(dialogOptionTable);
				int num2 = array[0];
				switch (num2)
				{
					case 0:
						uiDialog.FinishDialog();
						Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(317u, 1f, loop: false, EAudioType.音效, 0f);
						break;
					case 1:
						if (flag)
						{
							sceneProxy.SaveDialogOption(num, flag);
						}
						CheckOptionBuff(dialogOptionTable);
						ResetOption();
						dialogInfo.dialogId = (uint)array[1];
						LoadOption();
						InitOption();
						break;
					case 2:
						{
							int dealId = array[1];
							Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIDeal, dealId);
							uiDialog.FinishDialog();
							break;
						}
					case 3:
						Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIEquipStrengthen);
						uiDialog.FinishDialog();
						break;
					case 4:
						Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIAlchemy);
						uiDialog.FinishDialog();
						break;
					case 5:
						Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIRole);
						uiDialog.FinishDialog();
						break;
					case 6:
						Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIAccessoryPro);
						uiDialog.FinishDialog();
						break;
					case 7:
						{
							int value = int.Parse(dialogOptionTable.attributeCondition.Trim().Split(",")[1]);
							Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIAttributeReset, value);
							uiDialog.FinishDialog();
							break;
						}
					default:
						{
							if (flag)
							{
								sceneProxy.SaveDialogOption(num, flag);
							}
							CheckOptionBuff(dialogOptionTable);
							ResetOption();
							uiDialog.HandleDialogMovie();
							DialogOperation dialogOperation = new DialogOperation();
							dialogOperation.dialogId = array[0];
							GameFacade.GetDialogueMgr().ShowDialog(dialogOperation);
							break;
						}
				}
			}
		}

		public void ResetOption()
		{
			currentOption = null;
			UnityEngine.Object.Destroy(optionGo);
		}
	}
}
