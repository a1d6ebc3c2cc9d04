/*
 * Keeps a separate pool of cached objects and a separate prefab for each display language, so
 * switching SaveService.Language never hands back an object built from another language's asset.
 * GetGo reuses a pooled object for the current language when the base cache offers one, otherwise
 * it rebuilds the localized path, points goPrefab at that language's stored prefab and creates a
 * new object. Clear destroys every pooled object in all languages and forgets the stored prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 特殊字符
    /// </summary>
    public class GoCacheWord : GoCache
    {
        /// <summary>
        /// Objects created so far, grouped by the language that was active when they were made.
        /// </summary>
        private Dictionary<ELanguageName, List<GameObject>> languageDic = new Dictionary<ELanguageName, List<GameObject>>();
        /// <summary>
        /// The prefab recorded for each language after its first creation, restored into goPrefab
        /// before later creations.
        /// </summary>
        private Dictionary<ELanguageName, GameObject> languagePrefabDic = new Dictionary<ELanguageName, GameObject>();

        public GoCacheWord() : base()
        {
            folder = ECacheFolder.UI夹;
            scale = 0.6f;
        }

        public override GameObject GetGo()
        {
            List<GameObject> goList = null;
            GameObject go = null;

            // The language is read on every call, so a language change takes effect on the next
            // request without clearing the cache.
            var language = SaveService.Language;
            if (languageDic.ContainsKey(language))
            {
                goList = languageDic[language];
                // A null result from the base lookup falls through to the creation branch below.
                go = GetCacheGo(goList);
            }
            else
            {
                goList = new List<GameObject>();
                languageDic.Add(language, goList);
            }

            if (go == null)
            {
                bool havePrefab = languagePrefabDic.ContainsKey(language);
                //存在着同名的资源，不同语种的资源引用了同一个名字，所以goPrefab不能乱改
                if (havePrefab)
                {
                    if (this.goPrefab != languagePrefabDic[language])
                    {
                        this.goPrefab = languagePrefabDic[language];
                    }
                }
                else
                {
                    // With no prefab stored for this language, goPrefab is cleared so the shared
                    // field cannot carry another language's prefab into this creation.
                    this.goPrefab = null;
                }
                // The ELanguageName value is cast to ELanguageCode to name the folder, so the two
                // enums must agree by numeric value.
                this.path = "Localization\\Animation\\" + ((ELanguageCode)language).ToString() + "\\特殊字符\\特殊字符.prefab";
                go = CreateGo(false);
                goList.Add(go);
                // The first creation for a language stores whatever goPrefab holds afterward, so
                // later creations in that language reuse it.
                if (!havePrefab && this.goPrefab != null)
                {
                    languagePrefabDic[language] = this.goPrefab;
                }
            }
            else
            {
                // Only reused objects get SetParam here, while new ones are made through CreateGo.
                SetParam(go);
            }

            return go;
        }

        public override void Clear()
        {
            foreach (var goList in languageDic.Values)
            {
                foreach (var go in goList)
                {
                    // Unity's implicit bool check skips entries whose objects were already
                    // destroyed elsewhere.
                    if (go)
                    {
                        GameObject.Destroy(go);
                    }
                }
            }
            languageDic.Clear();
            languagePrefabDic.Clear();
        }
    }
}
