/*
 * Builds a guide label's text in the current language. It fetches the string for textKey and turns
 * each "#" into an invisible run of filler. It colors every keyword of that language with
 * keyColor, colors the whole text for the five 托莉行动状态 keys, and then applies bold if set.
 */
using UnityEngine;

namespace LORVETRO
{
    public class LocalizationGuideText : LocalizationLabelMono
    {
        private string[] keyWordCHS = new string[]{ "托莉", "莉斯", "伊露", "凡妮莎", "饰品扣", "饰品栏", "口袋栏", "道具栏", "刻之技艺", "刻", "生命值",
                                                    "酒馆后厨", "烹饪锅", "戏剧属性", "当前对话", "系统轮盘", "休息", "随行", "倒地", "害怕", "存档点" };

        private string[] keyWordCHT = new string[]{ "托莉", "莉斯", "伊露", "凡妮莎", "飾品扣", "飾品欄", "口袋欄", "道具欄", "刻之技藝", "刻", "生命值",
                                                    "酒館後廚", "烹飪鍋", "戲劇内容", "當前對話", "系統輪盤", "休息", "隨行", "倒地", "害怕", "存檔點" };

        private string[] keyWordJP = new string[]{ "トリ", "リス", "イール", "ヴァニサ", "饰品扣", "アクセサリー枠", "ポケット欄", "アイテム欄", "刻のアーツ", "刻", "HP",
                                                    "酒場の台所", "釜", "ステータス", "会話", "システムルーレット", "休む", "フォロー", "倒れる", "怖がる", "セーブポイント" };

        private string[] keyWordEN = new string[]{ "Torii", "Liz", "Ilona", "Vanessa", "Accessory Clips", " accessory slots", "Pocket", "the list of items", "Chrono Skills", "Chrono", "HP",
                                                    "kitchen", "cooking pot", "Story Stats", "dialogue window", "the wheel", "rest", "follow", "be knocked down", "scared", "save point" };

        /// <summary>
        /// Highlight color from 8-bit RGB 252, 83, 133 scaled to 0–1, fully opaque.
        /// </summary>
        private Color keyColor = new Color(252 / 255f, 83 / 255f, 133 / 255f, 1);

        protected override void Awake()
        {
            forbiddenScale = true;
            base.Awake();
        }

        protected override void FillText()
        {
            // Filler for each "#" is two "n" in English and two "空" otherwise. The 道具5键鼠手柄 text
            // gets more when keyboard and mouse are active, e.g. seven "n" in English or five "空"
            // otherwise.
            var space = SaveService.Language == ELanguageName.英语 ? "nn" : "空空";
            if (textKey == EUIText.道具5键鼠手柄 && FTConfig.kbMouseActive)
            {
                space += SaveService.Language == ELanguageName.英语 ? "nnnnn" : "空空空";
            }
            var text = LocalizationService.GetText((uint)textKey);
            if (text.Contains("#"))
            {
                // The filler sits inside an all-zero color tag closed by "[-]", so in NGUI it
                // takes up width but has zero alpha.
                text = text.Replace("#", "[00000000]" + space + "[-]");
            }

            SetKeyWord(ref text);

            if(textKey == EUIText.托莉行动状态1 || textKey == EUIText.托莉行动状态2 || textKey == EUIText.托莉行动状态3 ||
                textKey == EUIText.托莉行动状态4 || textKey == EUIText.托莉行动状态5)
            {
                text = FTHelper.ColorText(text, keyColor);
            }

            label.text = bold ? FTHelper.BoldText(text) : text;
            label.spacingY = 5;//内部会刷新计算label.invalidateTexture();
        }

        private void SetKeyWord(ref string text)
        {
            // The Simplified Chinese list is used for any language the switch does not name.
            var worldArray = keyWordCHS;
            switch (SaveService.Language)
            {
                case ELanguageName.英语:
                    worldArray = keyWordEN;
                    break;
                case ELanguageName.日语:
                    worldArray = keyWordJP;
                    break;
                case ELanguageName.繁体中文:
                    worldArray = keyWordCHT;
                    break;
            }


            // Each replacement runs on the result of the one before, so list order matters: 刻之技艺
            // is handled before the shorter 刻 it contains.
            foreach (var item in worldArray)
            {
                switch (SaveService.Language)
                {
                    case ELanguageName.英语:
                        // English leaves "rest" uncolored in 存档睡觉2 and 存档睡觉3. Japanese leaves "休む"
                        // uncolored in those and in 存档睡觉标题.
                        if (item == "rest" && (textKey == EUIText . 存档睡觉2 || textKey == EUIText . 存档睡觉3))
                        {
                            continue;
                        }
                        break;
                    case ELanguageName.日语:
                        if (item == "休む" && (textKey == EUIText.存档睡觉标题 || textKey == EUIText.存档睡觉2 || textKey == EUIText.存档睡觉3))
                        {
                            continue;
                        }
                        break;
                }

                string keyText = FTHelper.ColorText(item, keyColor);
                text = text.Replace(item, keyText);
            }
        }

    }
}
