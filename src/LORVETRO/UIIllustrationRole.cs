/*
 * Character tab listing each character from sceneProxy.OpenData.illustrationOpen whose table
 * height is above 0. Picking one loads a race-based background and a portrait, then fills the
 * name, age, race, height and identity labels. The story goes into the description only when the
 * character has one.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using Stars;

namespace LORVETRO
{
    public class UIIllustrationRole : UIIllustrationChild
    {
        //背景图片
        public UITexture bgTexture;

        /// <summary>
        /// Filled in PickOn from the character table.
        /// </summary>
        public UILabel nameLabel;
        public UILabel ageLabel;
        public UILabel raceLabel;
        public UILabel heightLabel;
        public UILabel identityLabel;
        /// <summary>
        /// Hidden when the character has no story.
        /// </summary>
        public UILabel storyTitleLabel;

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="data"></param>
        public override void Init(params object[] data)
        {
            itemGridScroll = CreateGridScroll(ParentFrame.leftGridTransArr[0]);

            uiDescribe = CreateDescribe(ParentFrame.centerTransArr[0],
                ParentFrame.basePanel.depth + 1, 950, 700, 0, false, false, EDescribeBgStyle.角, null, false, 290);
            // Pins the description to the background's parent at offset (40, -50) from its
            // top-left corner.
            uiDescribe.SetAnchorGo(bgTexture.transform.parent, new Vector3(40, -50), UIAnchor.Side.TopLeft);
            uiDescribe.AddBgAlpha();
            
            base.Init(data);

            // Counts only listed characters, so grid positions stay contiguous when some are
            // skipped.
            int i = 0;

            OpenData openData = sceneProxy.OpenData;

            foreach (var characterId_int in openData.illustrationOpen)
            {
                uint id = (uint)characterId_int;
                CharacterTable characterTable = TableService.GetCharacterTable((uint) characterId_int);
                // Characters with height 0 or less are not listed.
                if (characterTable.height > 0)
                {
                    string name = LocalizationService.GetCharacterName(characterTable);
                    InitGridItem(name, id, i);
                    i++;
                }
            }
            InteractiveUIInit(itemGridScroll.interactiveList);
            itemGridScroll.ReposInteractivsScroll();
        }

        /// <summary>
        /// 更改数据内容
        /// </summary>
        /// <param name="obj"></param>
        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);

            var uiInteractive = obj.GetComponent<UIInteractive>();
            itemGridScroll.Scroll(uiInteractive,false);
            CharacterTable characterTable = TableService.GetCharacterTable(uiInteractive.id);

            // Races 1 to 4 pick the four named backgrounds; any other race keeps "图鉴背景-白".
            var raceName = "图鉴背景-白";
            switch (characterTable.race)
            {
                case 1:raceName = "图鉴背景-蓝";break;
                case 2:raceName = "图鉴背景-红";break;
                case 3:raceName = "图鉴背景-紫";break;
                case 4:raceName = "图鉴背景-橙";break;
            }

            string bgPath = "Texture\\图鉴\\" + raceName +".png";

            bgTexture.mainTexture = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(bgPath);
            
            // Character id 2 gets a suffix chosen by FTConfig.setupConfig.forAudit.
            var fileName = FTHelper.GetPortraitName((int) uiInteractive.id);

            //魔女过审
            if (uiInteractive.id == 2)
            {
                fileName += FTConfig.setupConfig.forAudit ? "过审" : "不过审" ;    
            }
            
            string path =  "Texture\\立绘表情\\" + fileName +".png";
            Texture texture2D = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(path);
            
            illustrationTexture.mainTexture = texture2D;


            nameLabel.text = FTHelper.BoldText(LocalizationService.GetCharacterName(characterTable));
            // Age 0 is shown as the 未知 text.
            string age = characterTable.age == 0? LocalizationService.GetUIText(EUIText.未知) : characterTable.age.ToString();
            ageLabel.text = LocalizationService.GetUIText(EUIString.年龄X, age);
            // Race 0 shows 未知; otherwise the race name is the EUIText value 人类 plus the race, so
            // race 2 uses 人类 + 2.
            string race = characterTable.race == 0? LocalizationService.GetUIText(EUIText.未知) : LocalizationService.GetUIText((EUIText)(int)((uint)EUIText.人类 + characterTable.race)); 
            raceLabel.text = LocalizationService.GetUIText(EUIString.种族X, race);
            heightLabel.text = LocalizationService.GetUIText(EUIString.身高X, characterTable.height);
            identityLabel.text = LocalizationService.GetUIText(EUIString.身份X, LocalizationService.GetCharacterIdentity(characterTable));

            // With no story, the method returns before uiDescribe.SetInfo is called.
            if (string.IsNullOrEmpty(characterTable.story))
            {
                storyTitleLabel.transform.gameObject.SetActive(false);
                return;
            }
            storyTitleLabel.transform.gameObject.SetActive(true);
            
            string storyInfo = LocalizationService.GetCharacterStory(characterTable);
            // Outside English, spaces get the same markup replacement as on the faction tab.
            if (SaveService.Language != ELanguageName.英语) storyInfo = storyInfo.Replace(" ", "[00000000]空[-]");

            // Only the body is set; the title is left empty.
            uiDescribe.SetInfo("", storyInfo);
        }
    }
}
