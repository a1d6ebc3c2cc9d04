/*
 * Shows one tutorial entry. Init records the guide and loads its picture from a path built from
 * the saved language and the guide name. OnEnable then reveals the matching title and the key-map
 * node for the current language, guide and input method. OnEnable reads gameGuide, so the nodes it
 * shows depend on Init having run before the object was enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIGuideItem : MonoBehaviour
    {
        public UITexture guideTexture;
        public GameObject keyMapGo;
        public GameObject titleGo;

        private EGameGuide gameGuide;

        private void OnEnable()
        {
            // All title children are hidden first, then only the child named after the guide is
            // shown. If no child matches, no title is visible.
            FTHelper.InactiveChildren(titleGo.transform, null);
            var title = FTHelper.FindChildNode(titleGo, gameGuide.ToString());
            if (title)
            {
                title.gameObject.SetActive(true);
            }

            // The key map has a child named after the ELanguageCode value of SaveService.Language.
            // Its children are hidden before the guide's own node is shown.
            var languageNode = FTHelper.FindChildNode(keyMapGo, ((ELanguageCode)SaveService.Language).ToString());
            languageNode.gameObject.SetActive(true);
            FTHelper.InactiveChildren(languageNode, null);
            var guideNode = FTHelper.FindChildNode(languageNode.gameObject, gameGuide.ToString());
            if (guideNode)
            {
                guideNode.gameObject.SetActive(true);
                // Every child except the one named Text is hidden. Then the node for the input
                // mode is shown: mobile takes priority, then controller, then keyboard and mouse.
                FTHelper.InactiveChildren(guideNode, new List<string> { "Text" });
                var inputName = FTConfig.MobileMode ? "触控" : FTConfig.handlerActive ? "手柄" : "键鼠";
                var inputNode = FTHelper.FindChildNode(guideNode.gameObject, inputName);
                if (inputNode != null)
                {
                    inputNode.gameObject.SetActive(true);
                    var keyColor = new Color(0.85882354f, 0.7294118f, 0.48235294f, 1f);
                    var keyAtlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyAtlas();
                    // Every sprite under the input node, inactive ones included, gets the fixed
                    // key color. The key atlas is swapped in only when one is available and the
                    // sprite is not the excluded title sprite.
                    foreach (var spr in inputNode.gameObject.GetComponentsInChildren<UISprite>(true))
                    {
                        if (keyAtlas != null && spr.spriteName != "标题角色")
                        {
                            spr.atlas = keyAtlas;
                        }
                        spr.color = keyColor;
                    }
                }
            }
        }

        public void Init(EGameGuide guide)
        {
            gameGuide = guide;
            var textureName = gameGuide.ToString();
            // The listed guides get a name suffix chosen by HandheldMode. Every other guide uses
            // the bare enum name.
            switch (guide)
            {
                case EGameGuide.托莉风格:
                case EGameGuide.道具:
                case EGameGuide.炼金:
                case EGameGuide.料理:
                case EGameGuide.强化:
                case EGameGuide.升级:
                case EGameGuide.零食:
                case EGameGuide.饰品:
                case EGameGuide.试玩打开教程:
                    textureName = textureName + "-" + (FTConfig.HandheldMode ? "手持端" : "PC");
                    break;
            }
            var path = "Localization\\Texture\\" + ((ELanguageCode)SaveService.Language).ToString() + "\\教程\\" + textureName + ".png";
            var texture = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(path);
            // A missing texture returns early and leaves the previous mainTexture in place.
            if (texture == null)
            {
                return;
            }
            guideTexture.mainTexture = texture;
        }
    }
}
