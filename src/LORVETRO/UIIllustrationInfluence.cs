/*
 * Faction tab listing the four names in nameArr, each entry's id being its array index. Picking an
 * entry loads a picture named after nameArr[id], a bold localized name, and text table entry 45 +
 * id into the description.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using Stars;

namespace LORVETRO
{
    public class UIIllustrationInfluence : UIIllustrationChild
    {
        /// <summary>
        /// 名称数组
        /// </summary>
        private string[] nameArr =
        {
            "阿斯特拉海港","鬣狗帮","羚羊帮","总督府"
        };
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="data"></param>
        public override void Init(params object[] data)
        {
            // The grid and description are created before base.Init, which refits uiDescribe.
            itemGridScroll = CreateGridScroll(ParentFrame.leftGridTransArr[1]);

            uiDescribe = CreateDescribe(ParentFrame.centerTransArr[1],
                ParentFrame.basePanel.depth + 1, 950, 700, 0, false, false, EDescribeBgStyle.角, null, true, 60);
            uiDescribe.AddBgAlpha();
            
            base.Init(data);

            for (int i = 0; i < nameArr.Length; i++)
            {
                uint id = (uint)i;
                // Names count down from 势力0: id 0 uses 势力0, and id 2 uses the EUIText value two
                // below it.
                string name = LocalizationService.GetUIText((EUIText)(int)((uint)EUIText.势力0 - id));
                
                InitGridItem(name, id, i);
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
            // For example, id 1 loads Texture\图鉴\鬣狗帮.png.
            string path =  "Texture\\图鉴\\" + nameArr[uiInteractive.id] +".png";
            Texture texture2D = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(path);
            illustrationTexture.mainTexture = texture2D;

            var name = FTHelper.BoldText(LocalizationService.GetUIText((EUIText)(int)((uint)EUIText.势力0 - uiInteractive.id)));
            // Text table ids run from 45, so id 3 reads entry 48.
            var influence = LocalizationService.GetTextWord(ConfigDataManager.GetDataById<TextTable>(45 + uiInteractive.id)); 
            // Outside English, every space is replaced with the markup string shown.
            if (SaveService.Language != ELanguageName.英语) influence = influence.Replace(" ", "[00000000]空[-]");
            uiDescribe.SetInfo(name, influence);
        }
    }
}
