/*
 * Builds, shows and handles the choices listed under one dialog line. LoadOption gathers the
 * option rows whose dialogIdPre names the current dialogId. InitOption filters those rows by
 * trigger condition, chapter, time period and choice history, then creates one row per option
 * under a new container and stacks the rows vertically. Navigation, hover, press and
 * SetCurrentOption share currentOptionIndex and disableOptionIndexList, along with allOption and
 * allOptionBg, which stay index-aligned with optionList. OptionAction saves the choice and routes
 * on the first number of dialogIdNext; LoadOption must run before InitOption, and InitOption
 * before any navigation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	public class UIDialogOption : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; supplies choice history, chapter, time period, style attributes and player
		/// data to the filters and checks.
		/// </summary>
		private SceneProxy sceneProxy;

		public UIDialog uiDialog;

		public DialogInfo dialogInfo;

		public GameObject optionTemplate;

		public GameObject attributeIconTmplate;

		public GameObject missionIconTmplate;

		/// <summary>
		/// -1 means nothing is focused yet, so the first NextOption lands on index 0.
		/// </summary>
		public int currentOptionIndex = -1;

		/// <summary>
		/// Index in optionList of the only enabled repeatable option whose next target is 0
		/// (closing); stays -1 when there are zero or several such options.
		/// </summary>
		public int defaultDloseOptionIndex = -1;

		/// <summary>
		/// Rows linked to the current dialog by LoadOption, before any filtering.
		/// </summary>
		public List<DialogOptionTable> allOptionList = new List<DialogOptionTable>();

		/// <summary>
		/// allOption and allOptionBg are appended in the InitOption loop, so index i in both
		/// matches optionList[i].
		/// </summary>
		private List<GameObject> allOption = new List<GameObject>();

		private List<GameObject> allOptionBg = new List<GameObject>();

		/// <summary>
		/// Container for all rows of the current dialog; ResetOption destroys it and every row with
		/// it.
		/// </summary>
		private GameObject optionGo;

		/// <summary>
		/// Pixels per character; used for label offsets and as the one-line height threshold when
		/// picking a background.
		/// </summary>
		private int wordWidth = 40;

		/// <summary>
		/// Vertical padding added under each label's height when rows are stacked.
		/// </summary>
		private int optionSpace = 60;

		public GameObject currentOption;

		/// <summary>
		/// Indices into optionList whose attributeCondition is not met; navigation and focus skip
		/// them.
		/// </summary>
		private List<int> disableOptionIndexList;

		/// <summary>
		/// Final display order; every index used by navigation refers to this list.
		/// </summary>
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
			// The lists are reused when OptionAction branches to a follow-up dialog id, so stale
			// rows must be dropped first.
			allOptionList.Clear();
			optionList.Clear();
			allOption.Clear();
			allOptionBg.Clear();

			Dictionary<uint, IConfig> dataDic = Stars.ConfigDataManager.GetDataDictionary<DialogOptionTable>();
			foreach (KeyValuePair<uint, IConfig> item in dataDic)
			{
				DialogOptionTable dialogOptionTable = (DialogOptionTable)item.Value;
				string dialogIdPre = dialogOptionTable.dialogIdPre;
				// Contains is only a quick pre-filter, because a substring test would let dialogId
				// 12 match "112;5". The split and exact uint comparison below confirm the match,
				// and each entry must parse as uint.
				if (!string.IsNullOrEmpty(dialogIdPre) && dialogIdPre.Contains(dialogInfo.dialogId.ToString()))
				{
					string[] preDialogIds = dialogOptionTable.dialogIdPre.Split(';');
					if (preDialogIds != null && preDialogIds.Length > 0)
					{
						foreach (string preDialogId in preDialogIds)
						{
							if (uint.Parse(preDialogId) == dialogInfo.dialogId)
							{
								allOptionList.Add(dialogOptionTable);

								// Stops after the first match, so an id listed twice still adds
								// the row once.
								break;
							}
						}
					}
				}
			}
		}

		public void InitOption()
		{
			Vector3 position = Vector3.zero;
			// A fresh container per build, named after the dialog id.
			optionGo = new GameObject();
			optionGo.name = "对话" + dialogInfo.dialogId + "选项";
			optionGo.transform.SetParent(base.transform);
			optionGo.transform.localPosition = Vector3.zero;
			optionGo.transform.localScale = Vector3.one;
			optionList = new List<DialogOptionTable>();
			List<DialogOptionTable> filteredOptions = FilterOptionTable();
			List<DialogOptionTable> closeOptions = new List<DialogOptionTable>();
			disableOptionIndexList = new List<int>();
			defaultDloseOptionIndex = -1;
			uint defaultCloseOptionId = 0u;
			// Non-repeatable options that were already chosen are dropped. Enabled repeatable
			// options that lead to 0 (close) are held back and appended after the others, so
			// closing choices sit at the bottom. Any other repeatable option stays in place.
			foreach (DialogOptionTable item in filteredOptions)
			{
				if (CheckOptionTime(item))
				{
					bool addOption = true;
					bool repeatable = item.repeatable == 1;
					if (!repeatable)
					{
						if (sceneProxy.CheckOptionChoosed(item.id, repeatable))
						{
							addOption = false;
						}
					}
					else if (CheckOptionEnable(item) && ParseNext(item)[0] == 0)
					{
						closeOptions.Add(item);
						addOption = false;
					}
					if (addOption)
					{
						optionList.Add(item);
					}
				}
			}
			// Only when exactly one closing option exists does its id become the default; with two
			// or more, defaultDloseOptionIndex stays -1.
			if (closeOptions.Count > 0)
			{
				if (closeOptions.Count == 1)
				{
					defaultCloseOptionId = closeOptions[0].id;
				}
				optionList.AddRange(closeOptions);
			}
			float totalHeight = 0f;
			for (int i = 0; i < optionList.Count; i++)
			{
				DialogOptionTable dialogOptionTable = optionList[i];

				string optionText = LocalizationService.GetDialogOptionText(dialogOptionTable);

				// Numbers are added only when there is more than one choice, e.g. "1.", "2.".
				if (optionList.Count > 1)
				{
					optionText = i + 1 + "." + optionText;
				}
				// Disabled rows are still shown, but their index is recorded so focus and
				// navigation skip them.
				bool enable = CheckOptionEnable(dialogOptionTable);
				if (!enable)
				{
					disableOptionIndexList.Add(i);
				}
				bool selected = sceneProxy.CheckOptionChoosed(dialogOptionTable.id, dialogOptionTable.repeatable == 1);
				GameObject option = CreateOption(dialogOptionTable, optionText, enable, selected);

				// Each row takes its label height plus optionSpace. With labels 40 tall and a
				// spacing of 60, rows take 100 each, so their centres go to y = -50, -150 and
				// -250.
				float optionHeight = FTHelper.FindChildNodeComponent<UILabel>(option, "text").localSize.y + optionSpace;

				totalHeight += optionHeight;
				position.y = -(totalHeight - optionHeight * 0.5f);
				option.transform.localPosition = position;
				if (dialogOptionTable.id == defaultCloseOptionId)
				{
					defaultDloseOptionIndex = i;
				}
			}
			// Raises the container by half the total height plus 100. For a total of 300 it moves
			// to y = 250, which centres the stacked rows 100 above the parent's origin.
			optionGo.transform.localPosition = new Vector3(0f, totalHeight * 0.5f + 100f, 0f);
		}

		private GameObject CreateOption(DialogOptionTable optionTable, string text, bool enable, bool selected)
		{
			GameObject option = UnityEngine.Object.Instantiate(optionTemplate);
			// The row is named after the option id; OptionHover and OptionAction parse it back
			// from this name.
			option.name = optionTable.id.ToString();
			option.SetActive(value: true);
			option.transform.SetParent(optionGo.transform);
			FTConfig.AddLabelMono(option);

			Transform iconParent = FTHelper.FindChildNode(option, "icon");
			// The number of prefix icons decides how far the label moves and narrows.
			int attributePrefix = GetAttributePrefix(iconParent, optionTable);
			GetAttributeSuffix(iconParent, optionTable);
			UILabel label = FTHelper.FindChildNodeComponent<UILabel>(option, "text");

			label.text = text;
			// prefixWordCount = 1 + 2*(n-1). One prefix gives 1, so the label moves to x = -60 and
			// loses 80 width. Two prefixes give 3, so x = -140 and the width drops by 240.
			if (attributePrefix > 0)
			{
				int prefixWordCount = 1 + 2 * (attributePrefix - 1);
				label.transform.localPosition = new Vector3(-wordWidth * prefixWordCount - 20, 0f, 0f);
				label.width -= prefixWordCount * wordWidth * 2;
			}
			else
			{
				// With no prefix the label only moves left by half a word, which is 20 with
				// integer division.
				label.transform.localPosition -= new Vector3(wordWidth / 2, 0f, 0f);
			}
			float missionIconX = -475f;
			float missionIconY = 0f;
			float labelHeight = label.localSize.y;
			GameObject optionBg;
			// The background is picked from the label height: up to 40 uses "1", up to 80 uses
			// "2", anything taller uses "3". Only the chosen background is activated and wired for
			// input.
			if (labelHeight <= wordWidth)
			{
				optionBg = FTHelper.FindChildNode(option, "1").gameObject;
			}
			else if (labelHeight <= wordWidth * 2)
			{
				optionBg = FTHelper.FindChildNode(option, "2").gameObject;
			}
			else
			{
				optionBg = FTHelper.FindChildNode(option, "3").gameObject;
			}
			optionBg.SetActive(value: true);

			// On mobile, press focuses a row and release acts on it. Otherwise hover focuses and a
			// click acts on whatever currentOption is.
			if (FTConfig.MobileMode)
			{
				uiDialog.RegisterPress(optionBg, "OptionPress", this, option);
				uiDialog.RegisterRelease(optionBg, "OptionRelease", this, option);
			}
			else
			{
				uiDialog.RegisterMouseHoverOver(optionBg, "OptionHover", this, option);
				uiDialog.RegisterClick(optionBg, "OptionAction", this);
			}

			GetMissionSuffix(option.transform, optionTable, missionIconX, missionIconY);
			option.transform.localScale = Vector3.one;
			// Options chosen earlier get a fixed tint. SetCurrentOption only swaps labels that are
			// white or uiPickOnColor, so this tint survives focus changes.
			if (!enable)
			{
				DisableOption(option);
			}
			else if (selected)
			{
				Color color = new Color(0.47058824f, 0.6117647f, 0.7882353f, 1f);
				FTHelper.FindChildNodeComponent<UILabel>(option, "text").color = color;
			}
			allOption.Add(option);
			allOptionBg.Add(optionBg);

			return option;
		}

		/// <summary>
		/// Returns the rows of allOptionList that pass the trigger condition, the chapter, the time
		/// period and the demo exclusion.
		/// </summary>
		private List<DialogOptionTable> FilterOptionTable()
		{
			List<DialogOptionTable> filteredOptions = new List<DialogOptionTable>();
			foreach (DialogOptionTable item in allOptionList)
			{
				bool available = true;
				string triggerCondition = item.triggerCondition;
				if (!string.IsNullOrEmpty(triggerCondition))
				{
					// In the 試玩 chapter, every option that has any trigger condition is hidden.
					if (sceneProxy.CurrentChapter == EChapter.试玩)
					{
						available = false;
					}
					else
					{
						bool requireAll = true;
						string[] conditions = null;
						// "#" separates alternatives, where any one met is enough, so available
						// starts false. "|" separates requirements that must all hold. With
						// neither sign, the whole string is a single condition. When both signs
						// appear, "#" wins.
						if (triggerCondition.Contains("#"))
						{
							requireAll = false;
							available = false;
							conditions = triggerCondition.Split('#');
						}
						else if (triggerCondition.Contains("|"))
						{
							requireAll = true;
							conditions = triggerCondition.Split('|');
						}
						if (conditions == null)
						{
							conditions = new string[1]
							{
								triggerCondition
							};
						}
						foreach (string condition in conditions)
						{
							bool conditionMet = true;
							string[] parts = condition.Split(',');
							// Each condition is "kind,a,b". For task, a state of 1 expects the
							// mission finished and any other value expects it unfinished; -1 also
							// requires the mission to be tracked, e.g. "task,12,-1".
							if (parts[0] == "task")
							{
								int missionId = int.Parse(parts[1]);
								int missionState = int.Parse(parts[2]);
								bool expectFinished = missionState == 1;
								bool missionFinished = sceneProxy.CheckMissionFinished(missionId);
								if (expectFinished != missionFinished)
								{
									conditionMet = false;
								}
								else if (missionState == -1 && !GameFacade.GetTrackMgr().trackMission.ContainMission(missionId))
								{
									conditionMet = false;
								}
							}
							else if (parts[0] == "branch")
							{
								// A non-zero expectation means the mission group must be closed; 0
								// means it must still be open.
								int groupId = int.Parse(parts[1]);
								bool expectGroupClosed = int.Parse(parts[2]) != 0;
								bool groupClosed = GameFacade.GetTrackMgr().trackMission.CheckMissionGroupClosed(groupId);
								if (expectGroupClosed != groupClosed)
								{
									conditionMet = false;
								}
							}
							else if (parts[0] == "item")
							{
								// Only checks for at least one of the item; a non-zero value means
								// it must be held, and 0 means it must not be.
								uint itemId = uint.Parse(parts[1]);
								bool expectHasItem = int.Parse(parts[2]) != 0;
								bool hasItem = GameFacade.GetBagMgr().HasItem(itemId, 1);
								if (expectHasItem != hasItem)
								{
									conditionMet = false;
								}
							}
							else if (parts[0] == "attributeChangeable" && int.Parse(parts[1]) != 0 != sceneProxy.saveData.allowStyleAttributeSetting)
							{
								conditionMet = false;
							}
							// All-mode stops at the first failure; any-mode stops at the first
							// success and otherwise keeps available false.
							if (requireAll)
							{
								if (!conditionMet)
								{
									available = false;
									break;
								}
								continue;
							}
							if (conditionMet)
							{
								available = true;
								break;
							}
						}
					}
				}
				if (available)
				{
					string triggerState = item.chapterCondition;
					available = sceneProxy.CheckChapter(triggerState);
				}
				if (available)
				{
					ETimePeriod triggerTimePeriod = (ETimePeriod)item.triggerTimePeriod;
					// A time period of 0 means any period.
					available = (triggerTimePeriod == 0 || triggerTimePeriod == sceneProxy.CurrentTimePeriod);
				}
				// This single id is excluded whenever FTConfig.IsDemo is set.
				if (available && item.id == 10064 && FTConfig.IsDemo)
				{
					available = false;
				}
				if (available)
				{
					filteredOptions.Add(item);
				}
			}
			return filteredOptions;
		}

		/// <summary>
		/// Places icons for attributeCondition and attributeBuff in parent and returns how many it
		/// placed; CreateOption uses that count to shift the label.
		/// </summary>
		private int GetAttributePrefix(Transform parent, DialogOptionTable optionTable)
		{
			int prefixCount = 0;
			string attributeCondition = optionTable.attributeCondition.Trim();
			if (!string.IsNullOrEmpty(attributeCondition))
			{
				// Alternatives ("#") are joined on screen by a "|" link and requirements ("|") by
				// a "+" link; the first icon never gets link text.
				if (attributeCondition.Contains("#"))
				{
					string[] conditions = attributeCondition.Split('#');
					foreach (string condStr in conditions)
					{
						GameObject prefix = InitConditionPrefix(condStr, parent, prefixCount);
						if (prefixCount > 0)
						{
							FTHelper.FindChildNodeComponent<UILabel>(prefix, "link").text = "|";
						}
						prefixCount++;
					}
				}
				else if (attributeCondition.Contains("|"))
				{
					string[] conditions = attributeCondition.Split('|');
					foreach (string condStr in conditions)
					{
						GameObject prefix = InitConditionPrefix(condStr, parent, prefixCount);
						if (prefixCount > 0)
						{
							FTHelper.FindChildNodeComponent<UILabel>(prefix, "link").text = "+";
						}
						prefixCount++;
					}
				}
				else
				{
					InitConditionPrefix(attributeCondition, parent, prefixCount);
					prefixCount++;
				}
			}
			string attributeBuff = optionTable.attributeBuff.Trim();
			// The buff icon takes the next free index after the condition icons.
			if (!string.IsNullOrEmpty(attributeBuff))
			{
				PrefixAttribute prefixAttribute = new PrefixAttribute
				{
					parent = parent,
					atlasName = "属性图标"
				};
				string[] buffParts = attributeBuff.Split(',');
				int buffType = int.Parse(buffParts[0]);
				int buffValue = int.Parse(buffParts[1]);
				// Types 0–6 use the attribute icon with the 提升 text, and type 7 shows only text.
				// Larger types still create an icon with default fields.
				if (buffType <= 6)
				{
					EAttributeType attributeType = (EAttributeType)buffType;
					prefixAttribute.iconName = attributeType.ToString();
					prefixAttribute.attributeContent = LocalizationService.GetUIText(EUIText.提升);
				}
				else if (buffType == 7)
				{
					prefixAttribute.attributeContent = "好感度提升";
				}
				prefixAttribute.index = prefixCount;
				InitAttributePrefix(prefixAttribute);
				prefixCount++;
			}
			return prefixCount;
		}

		/// <summary>
		/// Builds one requirement icon from "type,a[,b]". Types up to 6 are attributes with a
		/// required value, 7 is an item id and count, 8 is coins and 9 is hp. Other types leave the
		/// fields at their defaults.
		/// </summary>
		private GameObject InitConditionPrefix(string condStr, Transform parent, int index)
		{
			string[] parts = condStr.Split(',');
			EAttributeType attributeType = EAttributeType.None;
			PrefixAttribute prefixAttribute = new PrefixAttribute
			{
				parent = parent,
				index = index
			};
			int conditionType = int.Parse(parts[0]);
			if (conditionType <= 6)
			{
				int requireValue = int.Parse(parts[1]);
				attributeType = (EAttributeType)conditionType;
				prefixAttribute.iconName = attributeType.ToString();
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.attributeContent = requireValue.ToString();
				prefixAttribute.goName = attributeType.ToString();
			}
			else if (conditionType == 7)
			{
				uint itemId = uint.Parse(parts[1]);
				int requireCount = int.Parse(parts[2]);
				prefixAttribute.attributeContent = requireCount.ToString();
				prefixAttribute.itemId = itemId;
				prefixAttribute.goName = "物品";
			}
			else if (conditionType == 8)
			{
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.iconName = "钱币";
				prefixAttribute.attributeContent = parts[1];
				prefixAttribute.goName = "金币";
			}
			else if (conditionType == 9)
			{
				prefixAttribute.atlasName = "属性图标";
				prefixAttribute.iconName = "hp";
				prefixAttribute.attributeContent = parts[1];
				prefixAttribute.goName = "hp";
			}
			return InitAttributePrefix(prefixAttribute);
		}

		private GameObject InitAttributePrefix(PrefixAttribute prefixAttribute)
		{
			GameObject attributeIcon = UnityEngine.Object.Instantiate(attributeIconTmplate);
			attributeIcon.name = prefixAttribute.goName;
			// An item id selects the texture path; otherwise a sprite is shown, and its atlas is
			// replaced only when the lookup returns one.
			if (prefixAttribute.itemId > 0)
			{
				UITexture texture = FTHelper.FindChildNodeComponent<UITexture>(attributeIcon, "texture");
				FTConfig.SetItemTexture(texture, prefixAttribute.itemId);
				texture.gameObject.SetActive(value: true);
			}
			else
			{
				UISprite sprite = FTHelper.FindChildNodeComponent<UISprite>(attributeIcon, "icon");
				UIAtlas atlasRelative = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetAtlasRelative(prefixAttribute.atlasName);
				if (atlasRelative != null)
				{
					sprite.atlas = atlasRelative;
				}
				sprite.spriteName = prefixAttribute.iconName;
				sprite.gameObject.SetActive(value: true);
			}
			UILabel label = FTHelper.FindChildNodeComponent<UILabel>(attributeIcon, "num");
			label.fontSize = prefixAttribute.textSize;
			label.text = prefixAttribute.attributeContent;
			attributeIcon.transform.SetParent(prefixAttribute.parent);
			// Icons step leftward from x = 330 by 125 each: index 0 goes to 330, 1 to 205 and 2 to
			// 80.
			attributeIcon.transform.localPosition = new Vector3(330 - 125 * prefixAttribute.index, 0f, 0f);
			attributeIcon.transform.localScale = Vector3.one;
			attributeIcon.SetActive(value: true);
			FTConfig.AddLabelMono(attributeIcon);
			return attributeIcon;
		}

		private void GetAttributeSuffix(Transform parent, DialogOptionTable optionTable)
		{
			string iconName = null;
			string labelText = "";
			// Next targets 2, 3 and 4 get a fixed suffix icon; every other target gets none.
			switch (ParseNext(optionTable)[0])
			{
				case 2:
					iconName = "交易";
					labelText = LocalizationService.GetUIText(EUIText.交易);
					break;
				case 3:
					iconName = "强化";
					labelText = LocalizationService.GetUIText(EUIText.强化);
					break;
				case 4:
					iconName = "炼金";
					labelText = LocalizationService.GetUIText(EUIText.炼金);
					break;
			}
			if (iconName != null)
			{
				Color color = Color.white;
				GameObject attributeIcon = UnityEngine.Object.Instantiate(attributeIconTmplate);
				attributeIcon.name = iconName;
				UISprite sprite = FTHelper.FindChildNodeComponent<UISprite>(attributeIcon, "icon");
				sprite.spriteName = iconName;
				sprite.color = color;
				sprite.gameObject.SetActive(value: true);
				UILabel label = FTHelper.FindChildNodeComponent<UILabel>(attributeIcon, "num");
				label.text = labelText;
				label.color = color;
				// For English only the icon is shown, not its text.
				if (SaveService.Language == ELanguageName.英语)
				{
					label.gameObject.SetActive(value: false);
				}
				attributeIcon.transform.SetParent(parent);

				attributeIcon.transform.localPosition = new Vector3(320f, 0f, 0f);

				attributeIcon.transform.localScale = Vector3.one;
				attributeIcon.SetActive(value: true);
				FTConfig.AddLabelMono(attributeIcon);
			}
		}

		/// <summary>
		/// missionIcon 1 or 2 activates the matching child of the template; the icon is parented to
		/// the row itself, not its icon node.
		/// </summary>
		private void GetMissionSuffix(Transform parent, DialogOptionTable optionTable, float posX, float posY)
		{
			string missionType = null;
			if (optionTable.missionIcon == 1)
			{
				missionType = "主线";
			}
			else if (optionTable.missionIcon == 2)
			{
				missionType = "支线";
			}
			if (missionType != null)
			{
				GameObject missionIcon = UnityEngine.Object.Instantiate(missionIconTmplate);
				FTHelper.FindChildNode(missionIcon, missionType).gameObject.SetActive(value: true);
				missionIcon.transform.SetParent(parent);
				missionIcon.transform.localPosition = new Vector3(posX, posY, 0f);
				missionIcon.transform.localScale = Vector3.one;
				missionIcon.SetActive(value: true);
			}
		}

		private bool CheckOptionTime(DialogOptionTable optionTable)
		{
			ETimePeriod triggerTimePeriod = (ETimePeriod)optionTable.triggerTimePeriod;
			// 0 means the option is valid in every period.
			if (triggerTimePeriod != 0 && triggerTimePeriod != sceneProxy.CurrentTimePeriod)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Empty means enabled. "#" means any listed requirement is enough, "|" means all of them
		/// must be met, and with neither sign a single requirement is checked.
		/// </summary>
		private bool CheckOptionEnable(DialogOptionTable optionTable)
		{
			string attributeCondition = optionTable.attributeCondition.Trim();
			if (string.IsNullOrEmpty(attributeCondition))
			{
				return true;
			}
			if (attributeCondition.Contains("#"))
			{
				string[] conditions = attributeCondition.Split('#');
				foreach (string condStr in conditions)
				{
					if (CheckOptionCondtionEnable(condStr))
					{
						return true;
					}
				}
				return false;
			}
			if (attributeCondition.Contains("|"))
			{
				string[] conditions = attributeCondition.Split('|');
				foreach (string condStr in conditions)
				{
					if (!CheckOptionCondtionEnable(condStr))
					{
						return false;
					}
				}
				return true;
			}
			return CheckOptionCondtionEnable(attributeCondition);
		}

		/// <summary>
		/// Types up to 6 need the style attribute to be at least the value, 7 needs the item count,
		/// and 8 needs at least that much gold. Type 9 needs hp strictly above the value and fails
		/// when there is no hero; unknown types pass.
		/// </summary>
		private bool CheckOptionCondtionEnable(string condStr)
		{
			bool result = true;
			string[] parts = condStr.Split(',');
			int conditionType = int.Parse(parts[0]);
			if (conditionType <= 6)
			{
				EAttributeType attrType = (EAttributeType)int.Parse(parts[0]);
				int requireValue = int.Parse(parts[1]);
				if (sceneProxy.GetStyleAttribute(attrType) < requireValue)
				{
					result = false;
				}
			}
			else if (conditionType == 7)
			{
				uint itemId = uint.Parse(parts[1]);
				int requireNum = int.Parse(parts[2]);
				result = GameFacade.GetBagMgr().HasItem(itemId, requireNum);
			}
			else if (conditionType == 8)
			{
				int requireGold = int.Parse(parts[1]);
				result = (sceneProxy.PlayerData.goldCoin >= requireGold);
			}
			else if (conditionType == 9)
			{
				int requireHp = int.Parse(parts[1]);
				Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
				result = (hero != null && hero.info.attr.HP > requireHp);
			}
			return result;
		}

		/// <summary>
		/// Applies the reward shown by the buff prefix. Types up to 6 set a style attribute, and 7
		/// calls AddHaoGanDu with an id and count.
		/// </summary>
		private void CheckOptionBuff(DialogOptionTable optionTable)
		{
			string attributeBuff = optionTable.attributeBuff.Trim();
			if (string.IsNullOrEmpty(attributeBuff))
			{
				return;
			}
			string[] parts = attributeBuff.Split(',');
			int buffType = int.Parse(parts[0]);
			if (buffType <= 6)
			{
				EAttributeType attrType = (EAttributeType)buffType;
				int value = int.Parse(parts[1]);
				sceneProxy.SetStyleAttribute(attrType, value);
			}
			else if (buffType == 7)
			{
				int id = int.Parse(parts[1]);
				int count = int.Parse(parts[2]);
				sceneProxy.AddHaoGanDu(id, count);
			}
		}

		/// <summary>
		/// Parses "a" or "a,b" into [a, b]. A missing second part stays 0, and extra parts are
		/// ignored, e.g. "1,305" gives [1, 305].
		/// </summary>
		private int[] ParseNext(DialogOptionTable optionTable)
		{
			string[] parts = optionTable.dialogIdNext.Split(',');
			int[] next = new int[2];
			next[0] = int.Parse(parts[0]);
			if (parts.Length == 2)
			{
				next[1] = int.Parse(parts[1]);
			}
			return next;
		}

		private void DisableOption(GameObject optionGo)
		{
			// Inactive colliders are included, so no part of the row can receive input.
			BoxCollider2D[] colliders = optionGo.GetComponentsInChildren<BoxCollider2D>(includeInactive: true);
			foreach (BoxCollider2D boxCollider in colliders)
			{
				boxCollider.enabled = false;
			}
			uiDialog.DisableSprite(optionGo, isReset: true, "IgnoreFocus");
			uiDialog.DisableLabel(optionGo, isReset: true);
		}

		public void LastOption()
		{
			// Returns when every option is disabled, including an empty list where 0 >= 0. This
			// guard is what stops the skipping recursion below from running forever.
			if (disableOptionIndexList.Count >= optionList.Count)
			{
				return;
			}
			currentOptionIndex--;
			if (currentOptionIndex < 0)
			{
				currentOptionIndex = optionList.Count - 1;
			}
			// Recurses to skip disabled indices while wrapping around. With 3 options and index 1
			// disabled, moving back from 2 goes to 1, then to 0.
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
			// Resets every enabled row to normal. A label goes back to white only if it currently
			// has the pick color, so the chosen-before tint stays; disabled rows are skipped so
			// they keep their disabled look.
			for (int i = 0; i < allOptionBg.Count; i++)
			{
				if (!disableOptionIndexList.Contains(i))
				{
					FTHelper.FindChildNode(allOptionBg[i], "normal").gameObject.SetActive(value: true);
					FTHelper.FindChildNode(allOptionBg[i], "focus").gameObject.SetActive(value: false);
					GameObject option = allOptionBg[i].transform.parent.gameObject;
					UILabel label = FTHelper.FindChildNodeComponent<UILabel>(option, "text");
					if (label.color == FTConfig.uiPickOnColor)
					{
						label.color = Color.white;
					}
					GameObject icon = FTHelper.FindChildNode(option, "icon").gameObject;
					FTHelper.SetUIWidgetColor<UILabel>(icon, Color.white);
					FTHelper.SetUIWidgetColor<UISprite>(icon, Color.white);
					FTHelper.SetUIWidgetColor<UITexture>(icon, Color.white);
				}
			}
			// index must be valid for allOptionBg and allOption.
			FTHelper.FindChildNode(allOptionBg[index], "normal").gameObject.SetActive(value: false);
			FTHelper.FindChildNode(allOptionBg[index], "focus").gameObject.SetActive(value: true);
			GameObject selectedOption = allOptionBg[index].transform.parent.gameObject;
			UILabel selectedLabel = FTHelper.FindChildNodeComponent<UILabel>(selectedOption, "text");
			if (selectedLabel.color == Color.white)
			{
				selectedLabel.color = FTConfig.uiPickOnColor;
			}
			GameObject selectedIcon = FTHelper.FindChildNode(selectedOption, "icon").gameObject;
			FTHelper.SetUIWidgetColor<UILabel>(selectedIcon, FTConfig.uiPickOnColor);
			FTHelper.SetUIWidgetColor<UISprite>(selectedIcon, FTConfig.uiPickOnColor);
			FTHelper.SetUIWidgetColor<UITexture>(selectedIcon, FTConfig.uiPickOnColor);
			if (playAudio)
			{
				Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(316u, 1f, loop: false, EAudioType.音效, 0f);
			}
			currentOption = allOption[index];
		}

		public void OptionHover(GameObject go)
		{
			// go is the row registered with the background, so its name is the option id.
			int optionId = int.Parse(go.name);
			int optionIndex = -1;
			for (int i = 0; i < optionList.Count; i++)
			{
				if (optionList[i].id == optionId)
				{
					optionIndex = i;
					break;
				}
			}
			if (optionIndex >= 0)
			{
				if (!disableOptionIndexList.Contains(optionIndex))
				{
					// The sound plays only when focus actually moves to another row.
					bool playAudio = currentOptionIndex != optionIndex;
					currentOptionIndex = optionIndex;
					SetCurrentOption(currentOptionIndex, playAudio);
				}
			}
		}

		public void OptionPress(GameObject go)
		{
			OptionHover(go);
		}

		public void OptionRelease(GameObject go)
		{
			// Acts on currentOption; the released object itself is not used.
			OptionAction();
		}

		public void OptionAction()
		{
			if (!(currentOption == null))
			{
				GameObject option = currentOption;
				// Cleared first, so a second click or release before the rows are rebuilt does
				// nothing.
				currentOption = null;
				uint optionId = uint.Parse(option.name);
				DialogOptionTable dialogOptionTable = TableService.GetDialogOptionTable(optionId);
				bool repeatable = dialogOptionTable.repeatable == 1;
				// Non-repeatable choices are saved at once; repeatable ones are saved only in case
				// 1 and the default branch.
				if (!repeatable)
				{
					sceneProxy.SaveDialogOption(optionId, repeatable);
				}
				Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("对话选项：" + optionId);
				GameFacade.GetTrackMgr().CheckMission(EMissionCondition.NPC对话, EDialogType.对话选项, dialogOptionTable.id);
				int[] next = ParseNext(dialogOptionTable);
				switch (next[0])
				{
					case 0:
						uiDialog.FinishDialog();
						Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(317u, 1f, loop: false, EAudioType.音效, 0f);
						break;
					// Stays in this component: the rows are destroyed, the dialog id switches to
					// next[1], and the options are loaded and built again. currentOptionIndex is
					// not changed here.
					case 1:
						if (repeatable)
						{
							sceneProxy.SaveDialogOption(optionId, repeatable);
						}
						CheckOptionBuff(dialogOptionTable);
						ResetOption();
						dialogInfo.dialogId = (uint)next[1];
						LoadOption();
						InitOption();
						break;
					case 2:
						{
							int dealId = next[1];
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
							// Opens the reset UI with the second field of attributeCondition.
							int value = int.Parse(dialogOptionTable.attributeCondition.Trim().Split(",")[1]);
							Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIAttributeReset, value);
							uiDialog.FinishDialog();
							break;
						}
					// Any other first number is treated as a dialog id to show next.
					default:
						{
							if (repeatable)
							{
								sceneProxy.SaveDialogOption(optionId, repeatable);
							}
							CheckOptionBuff(dialogOptionTable);
							ResetOption();
							uiDialog.HandleDialogMovie();
							DialogOperation dialogOperation = new DialogOperation();
							dialogOperation.dialogId = next[0];
							GameFacade.GetDialogueMgr().ShowDialog(dialogOperation);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Clears focus so OptionAction cannot act on a destroyed row. Unity removes the container
		/// at the end of the frame.
		/// </summary>
		public void ResetOption()
		{
			currentOption = null;
			UnityEngine.Object.Destroy(optionGo);
		}
	}
}
