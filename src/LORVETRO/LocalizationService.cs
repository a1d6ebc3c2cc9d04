/*
 * Resolves localized strings and fonts for the language stored in SaveService.Language. Text
 * lookups go through GetText, which searches a per-language special table and then a per-language
 * normal table by numeric key. The many typed getters return a table's own field directly for
 * ELanguageName.简体中文 and otherwise pass that row's key field to GetText. Font access goes through
 * the instance: Awake fills the static font-name arrays, then preloads the current language's
 * fonts into a cache that later GetFont and GetUIFont calls share. ChangeLanguage updates the
 * saved language and fires the static onLanguageChanged callback so listeners can refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    public class LocalizationService : Stars.SingletonMonoBehaviour<LocalizationService>
    {
        /// <summary>
        /// Caches loaded font prefabs under the language's enum name joined with the prefab name,
        /// so the same prefab is kept separately per language; only successful loads are added.
        /// </summary>
        private Dictionary<string, GameObject> uiFontDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Caches fonts by file name regardless of language, so a name that appears in several
        /// arrays (the EN and JA arrays repeat one name) is loaded only once.
        /// </summary>
        private Dictionary<string, Font> fontDic = new Dictionary<string, Font>();
        public delegate void OnLanguageChanged();
        /// <summary>
        /// Static, so subscribers do not need the instance; ChangeLanguage invokes it synchronously
        /// after the new language is saved, and nothing here reloads fonts or texts by itself.
        /// </summary>
        public static OnLanguageChanged onLanguageChanged;

        /// <summary>
        /// Each array holds two font file names: index 0 serves EFontType.Dialog and
        /// GetDefaultFont, and index 1 serves EFontType.UI. The arrays stay null until PartialAwake
        /// runs, so a font lookup before Awake would index a null array.
        /// </summary>
        protected static string[] FontName_CHS;
        protected static string[] FontName_CHT;
        protected static string[] FontName_EN;
        protected static string[] FontName_JA;

		#region
		private void PartialAwake()
        {
            FontName_CHS = new[] { "Alibaba-PuHuiTi-Regular.ttf", "未来圆-Regular.ttf" };
            FontName_CHT = new[] { "Alibaba-PuHuiTi-Regular.ttf", "未来圆-Regular.ttf" };
            FontName_EN = new[] { "GenJyuuGothic-Normal.ttf", "GenJyuuGothic-Normal.ttf" };
            FontName_JA = new[] { "GenJyuuGothic-Normal.ttf", "GenJyuuGothic-Normal.ttf" };
        }
		#endregion
        protected override void Awake()
        {
            // base.Awake runs first so the singleton base class finishes its own Awake before
            // fonts load; PartialAwake must come before LoadFonts because LoadFonts reads the
            // arrays it fills.
            base.Awake();

			#region
			PartialAwake();
			#endregion
            LoadFonts();
        }

        /// <summary>
        /// Loads every name in the current language's array through GetFont so later requests are
        /// served from fontDic. A language not listed in the switch keeps the FontName_CHS array it
        /// started with.
        /// </summary>
        private void LoadFonts()
        {
            Debug.Log("预加载Font");
            string[] fontName = FontName_CHS;
            switch (SaveService.Language)
            {
                case ELanguageName.简体中文:
                    break;
                case ELanguageName.英语:
                    fontName = FontName_EN;
                    break;
                case ELanguageName.日语:
                    fontName = FontName_JA;
                    break;
                case ELanguageName.繁体中文:
                    fontName = FontName_CHT;
                    break;
            }

            for (int i = 0; i < fontName.Length; i++)
            {
                GetFont(fontName[i]);
            }
        }

        /// <summary>
        /// Does nothing when the language is unchanged, so listeners are not notified for a
        /// repeated selection. Fonts for the new language are not preloaded here; GetFont loads
        /// them on first request.
        /// </summary>
        public static void ChangeLanguage(ELanguageName type)
        {
            if (SaveService.Language != type)
            {
                SaveService.Language = type;
                // The null check avoids a NullReferenceException when no listener has subscribed.
                if (onLanguageChanged != null) onLanguageChanged();
            }
        }

        /// <summary>
        /// Attaches or reuses a LocalizationLabelMono on the transform and stores the key and bold
        /// flag on it. It then calls RefreshText so the text shows at once instead of waiting for
        /// the label's next refresh.
        /// </summary>
        public static void SetText(Transform textTrans, EUIText textKey, bool bold)
        {
            var languageLabel = textTrans.GetOrAddComponent<LocalizationLabelMono>();
            languageLabel.textKey = textKey;
            languageLabel.bold = bold;
            languageLabel.RefreshText();
        }

        public static string GetUIText(EUIText textType)
        {
            // EUIText.None short-circuits to an empty string without any table lookup.
            if (textType == EUIText.None) return "";
            return GetText((uint)textType);
        }

        /// <summary>
        /// Looks up the format string by the enum's numeric value and fills its placeholders from
        /// param. A placeholder index beyond the supplied arguments makes string.Format throw
        /// FormatException. A missing key formats the empty string.
        /// </summary>
        public static string GetUIText(EUIString stringType, params object[] param)
        {
            return string.Format(GetText((uint)stringType), param);
        }

        /// <summary>
        /// Maps each function to its controller text and drops those that map to EUIText.None, so
        /// the result can be shorter than the input; order and duplicates are kept. A null or empty
        /// list yields a new empty list, never null.
        /// </summary>
        public static List<EUIText> GetKeyMapTextListOfHandler(List<EKeyMapFunction> keyMapFunctionList)
        {
            var result = new List<EUIText>();
            if (keyMapFunctionList != null && keyMapFunctionList.Count > 0)
            {
                for (int i = 0; i < keyMapFunctionList.Count; i++)
                {
                    var keyMapText = GetKeyMapTextOfHandler(keyMapFunctionList[i]);
                    if (keyMapText != EUIText.None)
                    {
                        result.Add(keyMapText);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same filtering as the controller version but with the keyboard mapping, where
        /// EKeyMapFunction.普攻 has no entry and is therefore dropped.
        /// </summary>
        public static List<EUIText> GetKeyMapTextListOfKB(List<EKeyMapFunction> keyMapFunctionList)
        {
            var result = new List<EUIText>();
            if (keyMapFunctionList != null && keyMapFunctionList.Count > 0)
            {
                for (int i = 0; i < keyMapFunctionList.Count; i++)
                {
                    var keyMapText = GetKeyMapTextOfKB(keyMapFunctionList[i]);
                    if (keyMapText != EUIText.None)
                    {
                        result.Add(keyMapText);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Relies on EUIText holding the language names consecutively from EUIText.简体中文 in the same
        /// order as ELanguageName; a language with value 2 reads the entry two after EUIText.简体中文.
        /// When the table has no text, the method falls back to the enum member's name.
        /// </summary>
        public static string GetLanguageName(ELanguageName languageName)
        {
            var name = GetUIText((EUIText)((int)languageName + (int)EUIText.简体中文));
            if (string.IsNullOrEmpty(name)) return languageName.ToString() ?? "";
            return name;
        }
        public static string GetWindowModeName(EWindowMode windowMode)
        {
            // Each window mode maps to its same-named EUIText, and any other value maps to
            // EUIText.None. GetUIText turns None into an empty string, so the enum name is
            // returned instead.
            var name = GetUIText(windowMode switch
            {
                EWindowMode.全屏模式 => EUIText.全屏模式,
                EWindowMode.窗口模式 => EUIText.窗口模式,
                EWindowMode.无边框窗口模式 => EUIText.无边框窗口模式,
                _ => EUIText.None,
            });
            if (string.IsNullOrEmpty(name)) return windowMode.ToString() ?? "";
            return name;
        }

        /// <summary>
        /// Searches the current language's special table first and falls back to the normal table
        /// only when the key is absent there; a language outside the three listed cases uses the
        /// ZhCHS tables. If neither table has the key, the result is an empty string. For example,
        /// with ELanguageName.英语 and a key present only in EnUS_Normal, the first switch leaves
        /// table null and the second returns that row's Content.
        /// </summary>
        public static string GetText(uint key)
        {
            string content = "";
            IConfig table;

            switch (SaveService.Language)
            {
                case ELanguageName.繁体中文:
                    ConfigDataManager.GetDataDictionary<ZhCHT_Special>().TryGetValue(key, out table);
                    if (table != null) content = ((ZhCHT_Special)table).Content;
                    break;
                case ELanguageName.英语:
                    ConfigDataManager.GetDataDictionary<EnUS_Special>().TryGetValue(key, out table);
                    if (table != null) content = ((EnUS_Special)table).Content;
                    break;
                case ELanguageName.日语:
                    ConfigDataManager.GetDataDictionary<JaJP_Special>().TryGetValue(key, out table);
                    if (table != null) content = ((JaJP_Special)table).Content;
                    break;
                default:
                    ConfigDataManager.GetDataDictionary<ZhCHS_Special>().TryGetValue(key, out table);
                    if (table != null) content = ((ZhCHS_Special)table).Content;
                    break;
            }
            // table is null only when the special-table lookup found nothing, so a special row
            // whose Content is empty still wins over the normal table.
            if (table == null)
            {
                switch (SaveService.Language)
                {
                    case ELanguageName.繁体中文:
                        ConfigDataManager.GetDataDictionary<ZhCHT_Normal>().TryGetValue(key, out table);
                        if (table != null) content = ((ZhCHT_Normal)table).Content;
                        break;
                    case ELanguageName.英语:
                        ConfigDataManager.GetDataDictionary<EnUS_Normal>().TryGetValue(key, out table);
                        if (table != null) content = ((EnUS_Normal)table).Content;
                        break;
                    case ELanguageName.日语:
                        ConfigDataManager.GetDataDictionary<JaJP_Normal>().TryGetValue(key, out table);
                        if (table != null) content = ((JaJP_Normal)table).Content;
                        break;
                    default:
                        ConfigDataManager.GetDataDictionary<ZhCHS_Normal>().TryGetValue(key, out table);
                        if (table != null) content = ((ZhCHS_Normal)table).Content;
                        break;
                }
            }

            return content;
        }

        public UIFont GetUIFont(string prefabName)
        {
            return GetUIFont(SaveService.Language, prefabName);
        }

        /// <summary>
        /// Loads the prefab from a folder named after the ELanguageCode member that shares the
        /// language's numeric value, then caches it under the language name plus the prefab name. A
        /// failed load is not cached, so it is retried on the next call.
        /// </summary>
        public UIFont GetUIFont(ELanguageName languageName, string prefabName)
        {
            GameObject obj = null;
            var key = languageName + prefabName;
            if (uiFontDic.ContainsKey(key))
            {
                obj = uiFontDic[key];
            }
            else
            {
                var info =
                    Stars.ResourceMgr.LoadSync($"Localization/Font/{(ELanguageCode)languageName}/{prefabName}.prefab");
                if (info != null)
                {
                    // Retain is called with this service once per key, because later calls for the
                    // same key are answered from uiFontDic.
                    info.Retain(this);
                    obj = info.mainObject as GameObject;
                    uiFontDic.Add(key, obj);
                }
            }
            return obj.GetComponent<UIFont>();
        }

        /// <summary>
        /// Picks index 1 of the current language's array for UI text and index 0 for dialog text,
        /// then resolves the name through the same cache as GetFont(string). For example,
        /// ELanguageName.日语 with EFontType.UI loads FontName_JA[1].
        /// </summary>
        public Font GetFont(EFontType fontType)
        {
            var name = "";
            switch (fontType)
            {
                case EFontType.UI:
                    switch (SaveService.Language)
                    {
                        case ELanguageName.简体中文:
                            name = FontName_CHS[1];
                            break;
                        case ELanguageName.繁体中文:
                            name = FontName_CHT[1];
                            break;
                        case ELanguageName.英语:
                            name = FontName_EN[1];
                            break;
                        case ELanguageName.日语:
                            name = FontName_JA[1];
                            break;
                    }
                    break;
                case EFontType.Dialog:
                    switch (SaveService.Language)
                    {
                        case ELanguageName.简体中文:
                            name = FontName_CHS[0];
                            break;
                        case ELanguageName.繁体中文:
                            name = FontName_CHT[0];
                            break;
                        case ELanguageName.英语:
                            name = FontName_EN[0];
                            break;
                        case ELanguageName.日语:
                            name = FontName_JA[0];
                            break;
                    }
                    break;
            }
            return GetFont(name);
        }
        /// <summary>
        /// Always uses FontName_CHS entry 0, whatever the current language is.
        /// </summary>
        public Font GetDefaultFont()
        {
            return GetFont(FontName_CHS[0]);
        }
        /// <summary>
        /// Returns a cached font when present; otherwise it loads the font from the Localization
        /// Font folder, retains it and caches it. A load that returns nothing is not cached and
        /// yields null, so each later call tries again.
        /// </summary>
        public Font GetFont(string fontName)
        {
            if (fontDic.ContainsKey(fontName)) return fontDic[fontName];
            var info =
                Stars.ResourceMgr.LoadSync("Localization\\Font\\" + fontName);
            if (info != null)
            {
                info.Retain(this);
                var font = info.mainObject as Font;
                fontDic.Add(fontName, font);
                return font;
            }

            return null;
        }

        /// <summary>
        /// Six functions have controller texts; any other function returns EUIText.None, which
        /// GetKeyMapTextListOfHandler filters out.
        /// </summary>
        public static EUIText GetKeyMapTextOfHandler(EKeyMapFunction keyMapFunction)
        {
            //手柄
            switch (keyMapFunction)
            {
                case EKeyMapFunction.普攻:
                    return EUIText.手柄普攻;
                case EKeyMapFunction.切换目标:
                    return EUIText.手柄换目标;
                case EKeyMapFunction.交互:
                    return EUIText.手柄交互;
                case EKeyMapFunction.闪避:
                    return EUIText.手柄闪避;
                case EKeyMapFunction.时停:
                    return EUIText.手柄时停;
                case EKeyMapFunction.托莉互动:
                    return EUIText.手柄托莉互动;
            }
            return EUIText.None;
        }

        /// <summary>
        /// Five functions are covered; EKeyMapFunction.普攻 and any other value return EUIText.None.
        /// </summary>
        public static EUIText GetKeyMapTextOfKB(EKeyMapFunction keyMapFunction)
        {
            //键盘
            switch (keyMapFunction)
            {
                case EKeyMapFunction.交互:
                    return EUIText.键盘交互;
                case EKeyMapFunction.闪避:
                    return EUIText.键盘闪避;
                case EKeyMapFunction.时停:
                    return EUIText.键盘时停;
                case EKeyMapFunction.托莉互动:
                    return EUIText.键盘托莉互动;
                case EKeyMapFunction.切换目标:
                    return EUIText.键盘换目标;
            }
            return EUIText.None;
        }
        /// <summary>
        /// Treats EConfirmStyle as an offset from EUIText.按下ESC键键盘, so those texts must sit
        /// consecutively in EConfirmStyle order. A style with value 0 reads that entry itself, and
        /// value 1 reads the next one.
        /// </summary>
        public static string GetKeyMapNameOfOkCancel(EConfirmStyle confirmStyle)
        {
            return GetUIText((EUIText)((int)confirmStyle + (int)EUIText.按下ESC键键盘));
        }

        /// <summary>
        /// EChapter.试玩 has its own text; other chapters are offsets from EUIText.第一章_模糊世界中的人们, so a
        /// chapter with value 1 reads the entry right after it.
        /// </summary>
        public static string GetChapterName(EChapter chapter)
        {
            return GetUIText(chapter == EChapter.试玩 ? EUIText.章_试玩 : (EUIText)((int)chapter + (int)EUIText.第一章_模糊世界中的人们));
        }

        /// <summary>
        /// For ELanguageName.简体中文 the row's own text is used; every other language resolves textLK
        /// through GetText. Most table getters below follow this same pattern with their own field
        /// pairs.
        /// </summary>
        public static string GetTextWord(TextTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.text;
            return GetText(table.textLK);
        }

        /// <summary>
        /// ELanguageName.简体中文 returns the row's own text trimmed. The three other listed languages
        /// read the row with the same id from their own dialog tables and trim it, and any other
        /// language returns the row's text untrimmed.
        /// </summary>
        public static string GetDialogText(DialogTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.text.Trim();
            string content;
            IConfig _table;
            switch (SaveService.Language)
            {
                case ELanguageName.英语:
                    ConfigDataManager.GetDataDictionary<DialogTable_EnUS>().TryGetValue(table.id, out _table);
                    content = ((DialogTable_EnUS)_table).text.Trim();
                    break;
                case ELanguageName.日语:
                    ConfigDataManager.GetDataDictionary<DialogTable_JaJP>().TryGetValue(table.id, out _table);
                    content = ((DialogTable_JaJP)_table).text.Trim();
                    break;
                case ELanguageName.繁体中文:
                    ConfigDataManager.GetDataDictionary<DialogTable_ZhCHT>().TryGetValue(table.id, out _table);
                    content = ((DialogTable_ZhCHT)_table).text.Trim();
                    break;
                default:
                    content = table.text;
                    break;
            }
            return content;
        }

        /// <summary>
        /// Mirrors GetDialogText for option rows, reading the per-language option tables by the
        /// row's id.
        /// </summary>
        public static string GetDialogOptionText( DialogOptionTable table)
        {
            if (SaveService.SystemSave.language == ELanguageName.简体中文) return table.text.Trim();
            string content;
            IConfig _table;
            switch (SaveService.Language)
            {
                case ELanguageName.英语:
                    ConfigDataManager.GetDataDictionary<DialogOptionTable_EnUS>().TryGetValue(table.id, out _table);
                    content = ((DialogOptionTable_EnUS)_table).text.Trim();
                    break;
                case ELanguageName.日语:
                    ConfigDataManager.GetDataDictionary<DialogOptionTable_JaJP>().TryGetValue(table.id, out _table);
                    content = ((DialogOptionTable_JaJP)_table).text.Trim();
                    break;
                case ELanguageName.繁体中文:
                    ConfigDataManager.GetDataDictionary<DialogOptionTable_ZhCHT>().TryGetValue(table.id, out _table);
                    content = ((DialogOptionTable_ZhCHT)_table).text.Trim();
                    break;
                default:
                    content = table.text;
                    break;
            }
            return content;
        }

        /// <summary>
        /// Looks up the TextMissionGroupTable row by the group's id, so both tables must share ids;
        /// that row's nameLK is then resolved by GetText.
        /// </summary>
        public static string GetMissionGroupName(MissionGroupConfig missionGroup)
        {
            if (SaveService.Language == ELanguageName.简体中文) return missionGroup.name;
            return GetText(ConfigDataManager.GetDataById<TextMissionGroupTable>((uint)missionGroup.id).nameLK);
        }

        public static string GetMissionGroupClient(MissionGroupConfig missionGroup)
        {
            if (SaveService.Language == ELanguageName.简体中文) return missionGroup.client;
            return GetText(ConfigDataManager.GetDataById<TextMissionGroupTable>((uint)missionGroup.id).clientLK);
        }

        /// <summary>
        /// Both paths strip whitespace: the first uses TrimText on the raw field, and the second
        /// uses string.Trim on the looked-up text.
        /// </summary>
        public static string GetMissionGroupLogClose(MissionGroupConfig missionGroup)
        {
            if (SaveService.Language == ELanguageName.简体中文) return missionGroup.logClose.TrimText();
            return GetText(ConfigDataManager.GetDataById<TextMissionGroupTable>((uint)missionGroup.id).logCloseLK).Trim();
        }

        /// <summary>
        /// A null mission yields an empty string before any language or table check.
        /// </summary>
        public static string GetMissionTipSimple(Mission mission)
        {
            if (mission == null) return "";
            if (SaveService.Language == ELanguageName.简体中文) return mission.tipSimple.TrimText();
            return GetText(ConfigDataManager.GetDataById<TextMissionTable>((uint)mission.id).tipSimpleLK).Trim();
        }
        /// <summary>
        /// Emptiness is judged on the row's own tipDetail even for other languages, so a mission
        /// with no base tip returns an empty string without consulting the localized table.
        /// </summary>
        public static string GetMissionTipDetail(Mission mission)
        {
            string tip = mission.tipDetail.TrimText();
            if (string.IsNullOrEmpty(tip)) return "";
            if (SaveService.Language == ELanguageName.简体中文) return tip;
            return GetText(ConfigDataManager.GetDataById<TextMissionTable>((uint)mission.id).tipDetailLK).Trim();
        }
        /// <summary>
        /// index selects one of four finished-tip keys, from 0 for tipFinished1LK to 3 for
        /// tipFinished4LK; any other index returns an empty string. An empty base tipFinished
        /// short-circuits before the index is read.
        /// </summary>
        public static string GetMissionTipFinished(MissionFinish missionFinish, int missionId, int index)
        {
            string tip = missionFinish.tipFinished.TrimText();
            if (string.IsNullOrEmpty(tip)) return "";
            if (SaveService.Language == ELanguageName.简体中文) return tip;
            var textMissionTable = ConfigDataManager.GetDataById<TextMissionTable>((uint)missionId);
            string content = "";
            switch (index)
            {
                case 0:
                    content = GetText(textMissionTable.tipFinished1LK).Trim();
                    break;
                case 1:
                    content = GetText(textMissionTable.tipFinished2LK).Trim();
                    break;
                case 2:
                    content = GetText(textMissionTable.tipFinished3LK).Trim();
                    break;
                case 3:
                    content = GetText(textMissionTable.tipFinished4LK).Trim();
                    break;
            }
            return content;
        }

        /// <summary>
        /// A null map row yields an empty string before the language check.
        /// </summary>
        public static string GetMapName(MapTable table)
        {
            if (table == null) return "";
            if (SaveService.Language == ELanguageName.简体中文) return table.mapName;
            return GetText(table.mapNameLK);
        }
        public static string GetMapLevelName(MapTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.mapLevelName;
            return GetText(table.mapLevelNameLK);
        }

        public static string GetCharacterName(CharacterTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.characterName;
            return GetText(table.characterNameLK);
        }
        public static string GetCharacterIdentity(CharacterTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.identity;
            return GetText(table.identityLK);
        }
        public static string GetCharacterStory(CharacterTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.story;
            return GetText(table.storyLK);
        }

        public static string GetItemName(ItemTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.name;
            return GetText(table.nameLK);
        }
        /// <summary>
        /// WrapLine is applied on both paths, so the native and the localized descriptions are
        /// formatted the same way.
        /// </summary>
        public static string GetItemDescribe(ItemTable table)
        {
            string describe;
            if (SaveService.Language == ELanguageName.简体中文) describe = table.describe;
            else describe = GetText(table.describeLK);
            return describe.WrapLine();
        }
        /// <summary>
        /// FTConfig.handlerActive selects the describeJS variant; otherwise the describeKB variant
        /// is used. Both return an empty string for a null row.
        /// </summary>
        public static string GetEquipDescribe(EquipTable table)
        {
            if (FTConfig.handlerActive)
            {
                return GetEquipDescribeJS(table);
            }
            else
            {
                return GetEquipDescribeKB(table);
            }
        }
        private static string GetEquipDescribeJS(EquipTable table)
        {
            if (table == null) return "";
            if (SaveService.Language == ELanguageName.简体中文) return table.describeJS;
            return GetText(table.describeJSLK);
        }
        private static string GetEquipDescribeKB(EquipTable table)
        {
            if (table == null) return "";
            if (SaveService.Language == ELanguageName.简体中文) return table.describeKB;
            return GetText(table.describeKBLK);
        }
        /// <summary>
        /// The lookup key packs both ids: weapon 12 with strengthen id 3 gives 12 * 100 + 3 = 1203.
        /// Keys stay distinct only while strengthen ids are below 100, and the uint product wraps
        /// for weapon ids above 42,949,672.
        /// </summary>
        public static string GetEquipStrengthenName(EquipStrengthen strengthen, uint weaponId)
        {
            if (SaveService.Language == ELanguageName.简体中文) return strengthen.name;
            //语言组号使用了武器id
            var id = weaponId * 100 + (uint)strengthen.id;
            IConfig table;
            ConfigDataManager.GetDataDictionary<TextEquipStrengthenTable>().TryGetValue(id, out table);
            return GetText(((TextEquipStrengthenTable)table).nameLK);
        }
        /// <summary>
        /// Uses the same weaponId * 100 + strengthen id key as GetEquipStrengthenName, reading
        /// describeLK from the matching row.
        /// </summary>
        public static string GetEquipStrengthenDescribe(EquipStrengthen strengthen, uint weaponId)
        {
            if (SaveService.Language == ELanguageName.简体中文) return strengthen.describe;
            //语言组号使用了武器id
            var id = weaponId * 100 + (uint)strengthen.id;
            IConfig table;
            ConfigDataManager.GetDataDictionary<TextEquipStrengthenTable>().TryGetValue(id, out table);
            return GetText(((TextEquipStrengthenTable)table).describeLK);
        }
        /// <summary>
        /// Resolves the ShiLingSkillTable row by id, then defers to the table overload for the
        /// language check.
        /// </summary>
        public static string GetSkillName(int skillId)
        {
            return GetSkillName(ConfigDataManager.GetDataById<ShiLingSkillTable>((uint)skillId));
        }
        public static string GetSkillName(ShiLingSkillTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.name;
            return GetText(table.nameLK);
        }
        public static string GetSkillDescribe(ShiLingKeTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.describe;
            return GetText(table.describeLK);
        }
        public static string GetSkillDescribe(ShiLingSkillTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.describe;
            return GetText(table.describeLK);
        }
        /// <summary>
        /// Same id-to-row step as GetSkillName(int), but for attribute rows.
        /// </summary>
        public static string GetAttributeName(int attributeId)
        {
            return GetAttributeName(ConfigDataManager.GetDataById<ShiLingAttributeTable>((uint)attributeId));
        }
        public static string GetAttributeName(ShiLingAttributeTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.name;
            return GetText(table.nameLK);
        }
        public static string GetAttributeDescribe(ShiLingAttributeTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.describe;
            return GetText(table.describeLK);
        }

        public static string GetElevatorName(ElevatorTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.name;
            return GetText(table.nameLK);
        }

        /// <summary>
        /// Each of the three murmur getters reads the content and contentLK pair of its own table
        /// type.
        /// </summary>
        public static string GetMurmurConditionContent( MurmurConditionTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.content;
            return GetText(table.contentLK);
        }

        public static string GetMurmurFixedContent(MurmurFixedTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.content;
            return GetText(table.contentLK);
        }

        public static string GetMurmurRandomContent( MurmurRandomTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.content;
            return GetText(table.contentLK);
        }

        public static string GetOrnamentEntryName( OrnamentEntryTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.name;
            return GetText(table.nameLK);
        }
        public static string GetOrnamentEntryDescribe( OrnamentEntryTable table)
        {
            if (SaveService.Language == ELanguageName.简体中文) return table.describe;
            return GetText(table.describeLK);
        }
    }
}
