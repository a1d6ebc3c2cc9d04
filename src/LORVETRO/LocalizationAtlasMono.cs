/*
 * Swaps a UISprite's atlas for a language-specific copy when the saved language is one of the
 * three listed cases, and otherwise restores the atlas the sprite started with. Awake caches the
 * sprite and its original atlas and subscribes to the language-change event. Both OnEnable and
 * that event call Refresh, which loads the atlas by path and resizes the sprite to the matching
 * sprite data in the new atlas.
 */
using UnityEngine;

namespace LORVETRO
{
    /*多语言图集支持*/
    public class LocalizationAtlasMono : MonoBehaviour
    {
        private string defaultAtlasName; //初始娄据对应的图集名称
        private UIAtlas defaultAtlas; //初始资源对应的图集
        private UISprite sprite;

        private void Awake()
        {
            sprite = gameObject.GetComponent<UISprite>();
            // Awake reads the atlas straight from the sprite, so the UISprite must already have an
            // atlas assigned when this component wakes.
            defaultAtlas = sprite.atlas;
            defaultAtlasName = sprite.atlas.name;

            LocalizationService.onLanguageChanged += OnLanguageChanged;
        }

        private void OnEnable()
        {
            Refresh();
        }

        private void OnDestroy()
        {
            LocalizationService.onLanguageChanged -= OnLanguageChanged;
        }

        public void Refresh()
        {
            UIAtlas atlas = null;
            switch (SaveService.Language)
            {
                case ELanguageName.简体中文:
                case ELanguageName.日语:
                case ELanguageName.English:
                    // The path combines the language cast to ELanguageCode with the original atlas
                    // name, so each localized atlas must sit under a folder named after that code
                    // and keep the original atlas's name.
                    atlas = AtlasService.Instance.GetAtlasAbsolute("Localization/Atlas/"
                                                                   + ((ELanguageCode)SaveService.Language).ToString()
                        + "/"
                                                                   + defaultAtlasName + ".prefab"); //图集ID要相等
                    break;
                default:
                    atlas = defaultAtlas;
                    break;
            }

            sprite.atlas = atlas;
            // The sprite keeps its current size when the new atlas has no sprite under the same
            // name.
            UISpriteData spr = atlas.GetSprite(sprite.spriteName);
            if (spr != null)
            {
                sprite.width = spr.width;
                sprite.height = spr.height;
            }
        }

        public void OnLanguageChanged()
        {
            // Inactive objects skip the refresh; OnEnable refreshes them when they become active
            // again.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            Refresh();
        }
    }
}
