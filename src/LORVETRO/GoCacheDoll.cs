/*
 * Pools Doll components, one per index, created through Init and looked up by index or state.
 * GetDoll hands out an inactive usable doll, GetDollActive gathers active ones, and GetDollByIndex
 * finds a doll for one index. A doll is only returned by these lookups after Init has run for its
 * index; Clear destroys every pooled doll.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 娃娃缓存
    /// </summary>
    public class GoCacheDoll : GoCache
    {
        /// <summary>
        /// Holds every doll made by Init, with at most one entry per dollIndex because Init checks
        /// first.
        /// </summary>
        private List<Doll> dollList = new List<Doll> ();

        public GoCacheDoll ()
        {
            path = "Prefabs\\Characters\\Prop\\娃娃.prefab";
            folder = ECacheFolder.娃娃夹;
            usePrefab = false;
        }

        /// <summary>
        /// Creates a doll only when none has this index, so repeated calls are no-ops; new dolls
        /// start usable.
        /// </summary>
        public void Init ( int index )
        {
            Doll doll = GetDollByIndex ( index );
            if ( doll == null )
            {
                GameObject goDoll = CreateGo ( false );
                goDoll.name = "娃娃" + index.ToString ();
                doll = goDoll.GetComponent<Doll> ();
                doll.dollIndex = index;
                doll.usable = true;
                dollList.Add ( doll );
            }
        }

        /// <summary>
        /// True if any pooled doll is usable, active or not; false for an empty list.
        /// </summary>
        public bool CheckDollAvailable ()
        {
            foreach ( var doll in dollList )
            {
                if ( doll.usable )
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获取激活的娃娃
        /// </summary>
        public List<Doll> GetDollActive ()
        {
            List<Doll> temp = new List<Doll> ();
            foreach ( var doll in dollList )
            {
                if ( doll.gameObject.activeSelf )
                {
                    temp.Add ( doll );
                }
            }
            return temp;
        }
        /// <summary>
        /// 获取可用的没有激活的娃娃
        /// 优先回收使用序列靠后的
        /// </summary>
        /// <returns></returns>
        public Doll GetDoll ()
        {
            // Keeps the inactive usable doll with the highest dollIndex; since index starts at 0,
            // a doll with index 0 or below never qualifies. Example: dolls 1, 3, 2 all inactive
            // and usable give 3; none qualifying gives null.
            int index = 0;
            Doll temp = null;
            foreach ( var doll in dollList )
            {
                if (
                    !doll.gameObject.activeSelf &&
                    doll.usable == true &&
                    doll.dollIndex > index )
                {
                    temp = doll;
                    index = doll.dollIndex;
                }
            }
            return temp;
        }
        /// <summary>
        /// 获取对应的娃娃
        /// </summary>
        public Doll GetDollByIndex ( int index )
        {
            foreach ( var doll in dollList )
            {
                if ( doll.dollIndex == index )
                    return doll;
            }
            return null;
        }

        public override void Clear ()
        {
            foreach ( var item in dollList )
            {
                // Unity's null check skips dolls already destroyed elsewhere.
                if ( item )
                    GameObject.Destroy ( item.gameObject );
            }
            dollList.Clear ();
        }
    }
}
