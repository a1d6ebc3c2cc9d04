/*
 * Keeps the live STObject instances and drives them each frame, turning seconds into whole
 * milliseconds. Adds and removes are queued and only applied at the start of update, so the live
 * list does not change while it is enumerated. Adds are applied before removes, so an object added
 * and removed in the same frame never ticks. lateUpdate runs on whatever the live list held after
 * the last update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
    public class STObjectMgr : SingletonNewFirst<STObjectMgr>, IGameSubSystem
    {
        public STObjectMgr()
        {
        }

        /// <summary>
        /// Live objects, the only list that is ticked.
        /// </summary>
        private List<STObject> _objects = new List<STObject>();
        /// <summary>
        /// Pending adds, merged and emptied on the next update.
        /// </summary>
        private List<STObject> _objectsAddList_ = new List<STObject>();
        private List<STObject> _objectsRemoveList = new List<STObject>();

        public void fixUpdate(float deltaTime)
        {

        }

        public void init()
        {
            
        }

        public void lateUpdate(float deltaTime)
        {
            List<STObject>.Enumerator enumerator = _objects.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Milliseconds are truncated, so 0.0167 seconds becomes 16.
                enumerator.Current.LateUpdate((uint)(deltaTime * 1000));
            }
        }

        public void onPause()
        {

        }

        public void onResume()
        {

        }

        public void regEvent()
        {

        }

        public void removeEvent()
        {

        }

        public void resetWhenBackToLogin()
        {

        }

        public void shutdown()
        {

        }

        public void update(float deltaTime)
        {
            for (int i = 0; i < _objectsAddList_.Count; i++)
            {
                _objects.Add(_objectsAddList_[i]);
            }

            for (int i = 0; i < _objectsRemoveList.Count; i ++)
            {
                // Remove drops only the first match, so an object queued twice for adding stays
                // once after one remove.
                _objects.Remove(_objectsRemoveList[i]);
            }

            _objectsRemoveList.Clear();
            _objectsAddList_.Clear();
            List<STObject>.Enumerator enumerator = _objects.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Tick((uint)(deltaTime*1000));
            }
        }

        public void addObject(STObject obj, bool isUpdate = false, bool isLateUpdate = false)
        {
            _objectsAddList_.Add(obj);
        }

        public void removeObject(STObject obj)
        {
            _objectsRemoveList.Add(obj);
        }

        public void removeObjectImmediate(STObject obj)
        {
            // Bypasses both pending lists and changes the live list at once.
            _objects.Remove(obj);
        }

        public void clear()
        {
            // Objects queued for removal are still in _objects, so they are released here. Pending
            // adds are released below even though they never ticked.
            foreach (STObject o in _objects)
            {
                o.Release();
            }
            _objects.Clear();

            foreach (STObject o in _objectsAddList_)
            {
                o.Release();
            }
            _objectsAddList_.Clear();
            _objectsRemoveList.Clear();
        }
    }
}
