/*
 * Caches head-word objects per language, because each language has its own prefab path. GetGo
 * reads SaveService.Language and reuses an object from that language's list when GetCacheGo
 * returns one. Otherwise it points the shared goPrefab and path at that language before CreateGo
 * runs. Clear destroys the objects of every language and forgets the remembered prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 头顶文字缓存
    /// </summary>
    public class GoCacheHeadWord : GoCache
    {
        /// <summary>
        /// 语言对应的容器
        /// </summary>
        Dictionary<ELanguageName, List<GameObject>> languageDic = new Dictionary<ELanguageName, List<GameObject>> ();
        /// <summary>
        /// 语言对应的prefab
        /// </summary>
        Dictionary<ELanguageName, GameObject> languagePrefabDic = new Dictionary<ELanguageName, GameObject> ();
        /// <summary>
        /// No path is set here; GetGo rebuilds it from the current language before each creation.
        /// </summary>
        public GoCacheHeadWord ()
        {
            folder = ECacheFolder.UI夹;
            scale = 0.2f;
        }

        public override GameObject GetGo ()
        {
            List<GameObject> languageList = null;
            GameObject go = null;
            ELanguageName language = SaveService.Language;
            if ( languageDic.ContainsKey ( language ) )
            {
                languageList = languageDic[language];
                go = GetCacheGo ( languageList );
            }
            else
            {
                // The first request for a language registers an empty list, so its objects are
                // tracked from then on.
                languageList = new List<GameObject> ();
                languageDic.Add ( language, languageList );
            }
            if ( go == null )
            {
                // goPrefab is shared by all languages, so it is set to this language's stored
                // prefab or cleared to null; otherwise the previous language's prefab would stay
                // in place.
                bool haveLanguagePrefab = languagePrefabDic.ContainsKey ( language );
                if ( haveLanguagePrefab )
                {
                    if ( goPrefab != languagePrefabDic[language] )
                    {
                        goPrefab = languagePrefabDic[language];
                    }
                }
                else
                {
                    goPrefab = null;
                }
                path = "Localization\\Animation\\" + ( (ELanguageCode)language ).ToString () + "\\字\\字.prefab";
                go = CreateGo ( false );
                languageList.Add ( go );
                // Stores the prefab once it is non-null after this language's first creation;
                // later calls then take the stored-prefab branch.
                if ( !haveLanguagePrefab && goPrefab != null )
                {
                    languagePrefabDic[language] = goPrefab;
                }
            }
            else
            {
                // Reused objects go through SetParam; newly created ones go through CreateGo
                // instead.
                SetParam ( go );
            }
            return go;
        }

        public override void Clear ()
        {
            foreach ( var languageList in languageDic.Values )
            {
                foreach ( var go in languageList )
                {
                    if ( go )
                        GameObject.Destroy ( go );
                }
            }
            languageDic.Clear ();
            languagePrefabDic.Clear ();
        }
    }
}
