/*
 * Pools GameObjects loaded from one resource path. GetGo hands back an inactive pooled object or
 * creates a new one, and callers free an object by deactivating it. Every object handed out passes
 * through SetParam, so reused objects get their scale and particle speed set again. With
 * usePrefab, the resource is loaded once as a template and cloned; otherwise each object is loaded
 * separately.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 从资源加载的的物体 都放在这里
    /// 缓存列表。
    /// 可以用来管理场景的物体
    /// </summary>
    public class GoCache
    {
        protected string path;
        protected ECacheFolder folder;
        protected bool usePrefab = true;

        protected float particleScale ;
        protected float scale = 1 ;
        protected float particleSpeed ;

        protected List<GameObject> list = new List<GameObject>();
        protected GameObject goPrefab ;
        protected Vector3 prefabScale ;
        protected Transform goParent ;

        public virtual GameObject GetGo( )
        {
            GameObject go = GetCacheGo( list );

            if ( go == null ) {
                go = CreateGo( );
            }
            else {
                // A reused object comes back still inactive; activating it is left to the caller.
                SetParam( go );
            }

            return go;
        }

        /// <summary>
        /// 第一次创建 加入缓存列表
        /// </summary>
        /// <param name="addList"></param>
        protected GameObject CreateGo( bool addList = true )
        {
            // The parent is fetched once per cache from GoCacheService for this folder and kept.
            if ( !goParent ) {
                goParent = GoCacheService.Instance.GetCacheParent( folder );
            }

            GameObject go = null;

            if( usePrefab ) {
                if( goPrefab == null ) {
                    // The template is loaded once and kept. It is never added to list, so GetGo
                    // never hands it out. Its localScale becomes the fallback that SetParam
                    // restores.
                    goPrefab = ResourceMgr.GetGameObject( path, goParent, null, false );
                    prefabScale = goPrefab.transform.localScale;
                }
                go = GameObject.Instantiate(goPrefab);
            }
            else {
                // Without a template, every creation loads the resource again, and prefabScale is
                // overwritten by each new object's scale.
                go = ResourceMgr.GetGameObject(path, goParent, null, false);
                prefabScale = go.transform.localScale;
            }

            if( folder != ECacheFolder.None) {
                go.transform.SetParent(goParent);
            }

            SetParam( go );
            // With addList false, the object is untracked, so GetGo never reuses it and Clear
            // never destroys it.
            if ( addList ) {
                list.Add( go );
            }

            return go;
        }

        /// <summary>
        /// 设置 比例 粒子速度
        /// </summary>
        /// <param name="go"></param>
        protected void SetParam( GameObject go )
        {
            // Priority order: a scale other than 1 wins, then a nonzero particleScale, and
            // otherwise the prefab scale is restored. Example: scale 2 gives localScale (2,2,2),
            // and particleScale is ignored.
            if ( scale != 1 ) {
                go.transform.localScale = Vector3.one * scale;
            }
            else if(particleScale != 0 ) {
                go.transform.GetOrAddComponent<ParticleSize>( ).Init( particleScale );
            }
            else {
                go.transform.localScale = prefabScale;
            }
            if ( particleSpeed > 0 ) {
                ParticleSystem[] psArr = go.GetComponentsInChildren<ParticleSystem>( );
                foreach ( var ps in psArr ) {
                    // main is a module struct whose setters write through to the particle system,
                    // so setting the local copy takes effect.
                    var main = ps.main;
                    main.simulationSpeed = particleSpeed;
                }
            }
            
        }

        /// <summary>
        /// 获取可复用的对象
        /// </summary>
        /// <param name="tmpList">范型的主要原始对象</param>
        /// <returns></returns>
        protected GameObject GetCacheGo( List<GameObject> tmpList )
        {
            // A copy is iterated because removing from tmpList during a foreach over it would
            // throw.
            GameObject[] tmp = tmpList.ToArray( );

            foreach ( GameObject go in tmp ) {
                //从列表中清除已被销毁对象
                if ( !go ) {
                    tmpList.Remove( go );
                }
                //获取可复用对象
                else if ( !go.activeSelf ) {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// 清空列表 将对象销毁 退出场景清除使用
        /// 加载新场景 不要使用此方法， 会导致重新new 对象
        /// 可以使用自己的销毁
        /// </summary>
        public virtual void Clear()
        {
            // goPrefab is not cleared, so the next CreateGo clones the kept template without
            // loading it again.
            foreach( var go in list) {
                if( go) {
                    GameObject.Destroy( go );
                }
            }
            list.Clear( );
        }

        /// <summary>
        /// Objects stay in list, so each one becomes available to GetGo again.
        /// </summary>
        public virtual void Deactive() {
            foreach( var go in list) {
                if( go) {
                    go.SetActive( false );
                }
            }
        }
    }
}
