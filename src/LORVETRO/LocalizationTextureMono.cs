/*
 * Swaps a UITexture's image for a language-specific file when the saved language is one of the
 * three listed cases, and otherwise restores the image it started with. Awake caches the texture
 * and its name and subscribes to the language-change event, which it unsubscribes from in
 * OnDestroy. Both OnEnable and that event call Refresh, which assigns the loaded or original
 * texture.
 */
using UnityEngine;

namespace LORVETRO
{
    /*多语言图片支持*/
    public class LocalizationTextureMono : MonoBehaviour
    {
        private UITexture uiTexture;
        private Texture defaultTexture; //初始资源对应的图片
        private string textureName;

        private void Awake()
        {
            uiTexture = gameObject.GetComponent<UITexture>();
            defaultTexture = uiTexture.mainTexture;
            // The lookup name comes from the initial texture, so the UITexture must already have a
            // mainTexture assigned at Awake.
            textureName = defaultTexture.name;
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
            Texture texture = null;
            switch (SaveService.Language)
            {
                case ELanguageName.简体中文:
                case ELanguageName.日语:
                case ELanguageName.English:
                    // The path is the language cast to ELanguageCode followed by the original
                    // texture name with .png, so localized images must keep the original file
                    // names.
                    texture = TextureService.Instance.LoadTextureAbsolute("Localization/Texture/"
                                                                          + ((ELanguageCode)SaveService.Language)
                                                                          .ToString()
                                                                          + "/"
                                                                          + textureName + ".png");
                    break;
                default:
                    texture = defaultTexture;
                    break;
            }

            uiTexture.mainTexture = texture;
        }

        public void OnLanguageChanged()
        {
            // Inactive objects skip the refresh; OnEnable updates them when they are shown again.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            Refresh();
        }
    }
}
