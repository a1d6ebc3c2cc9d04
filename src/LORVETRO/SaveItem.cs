/*
 * Represents one save-slot entry in a list: Awake caches the child nodes and labels by name, and
 * Show fills the labels from a SaveData. The "has" and "hasnot" nodes work as a pair that SetHas
 * and SetHasNot switch in opposite directions, and CheckHas reads the state back. Awake must have
 * run before any other method, because every field is filled there.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SaveItem : MonoBehaviour
    {
        private Transform has;
        private Transform hasnot;
        
        private Transform bg;
        private Transform selected;
        
        private UILabel savetype;
        private UILabel index;
        private UILabel time;
        private UILabel chapter;
        private UILabel map;
        private UILabel missionName;
        
        private Transform isNew;
        
        // <summary>
        // 组件初始化，获取子节点
        // </summary>
        private void Awake()
        {
            has = FTHelper.FindChildNode(gameObject, "has");
            hasnot = FTHelper.FindChildNode(gameObject, "hasnot");
            
            bg = FTHelper.FindChildNode(gameObject, "bg");
            selected = FTHelper.FindChildNode(gameObject, "selected");
            
            // Each label lookup goes straight through the found node to its UILabel, so if a child
            // with one of these names is missing, Awake throws and none of the later fields are
            // set.
            savetype = FTHelper.FindChildNode(gameObject, "savetype").gameObject.GetComponent<UILabel>();
            index = FTHelper.FindChildNode(gameObject, "index").gameObject.GetComponent<UILabel>();
            time = FTHelper.FindChildNode(gameObject, "time").gameObject.GetComponent<UILabel>();
            chapter = FTHelper.FindChildNode(gameObject, "chapter").gameObject.GetComponent<UILabel>();
            map = FTHelper.FindChildNode(gameObject, "map").gameObject.GetComponent<UILabel>();
            missionName = FTHelper.FindChildNode(gameObject, "name").gameObject.GetComponent<UILabel>();

            isNew = FTHelper.FindChildNode(gameObject, "new");
        }

        public void Show(SaveData saveData)
        {
            // The save type's integer value is added to 369 to choose the UI text entry. For
            // example, a type value of 1 picks entry 370, so the save-type texts must sit in
            // consecutive entries starting at 369.
            savetype.text = FTHelper.BoldText(LocalizationService.GetUIText((EUIText)(369+(int)saveData.saveInfo.savetype)));
            
            index.text = saveData.saveInfo.id.ToString();
            
            // The label shows a four-digit year, month and day separated by slashes, then the time
            // on a 24-hour clock with seconds.
            time.text = string.Format("{0:yyyy/MM/dd HH:mm:ss}", saveData.saveInfo.time);
            
            if (FTConfig.IsDemo)
            {
                chapter.text = LocalizationService.GetChapterName(EChapter.试玩);
            }
            else
            {
                chapter.text = LocalizationService.GetChapterName(saveData.currentChapter);
            }

            // When no map table exists for the saved id, the label is set to an empty string and
            // Show does not fail.
            MapTable mapTable = TableService.GetMapTable((uint)saveData.saveInfo.mapId);
            var mapName = mapTable == null ? "" : LocalizationService.GetMapName(mapTable);
            map.text = mapName;

            // The saved name is the fallback. It is replaced only when the mission id is positive
            // and the chapter's mission data, the mission, and a non-empty simple tip all exist;
            // if any link is missing, the saved name stays.
            string missionContent = saveData.saveInfo.name;
            if (saveData.saveInfo.missionId > 0)
            {
                // The mission lookup uses the saved chapter even in demo mode, where the chapter
                // label shows the demo chapter instead.
                var missionData = FTConfig.GetMissionData((int)saveData.currentChapter);
                if (missionData != null)
                {
                    var mission = missionData.GetMission(saveData.saveInfo.missionId);
                    if (mission != null)
                    {
                        var tip = LocalizationService.GetMissionTipSimple(mission);
                        if (!string.IsNullOrEmpty(tip))
                        {
                            missionContent = tip;
                        }
                    }
                }
            }

            missionName.text = FTHelper.BoldText(missionContent);

            // The index label is hidden for auto saves, and Show never turns it back on.
            if (saveData.saveInfo.savetype == ESaveType.自动存档)
            {
                index.gameObject.SetActive(false);
            }
        }
        
        public void SetNew()
        {
            // This only turns the marker on; nothing in this class turns it off again.
            isNew.gameObject.SetActive(true);
        }

        public bool CheckHas()
        {
            // This reads activeSelf, so it reflects the last SetHas or SetHasNot call, not whether
            // a parent is active.
            return has.gameObject.activeSelf;
        }

        public void SetHas()
        {
            has.gameObject.SetActive(true);
            hasnot.gameObject.SetActive(false);
        }

        public void SetHasNot()
        {
            hasnot.gameObject.SetActive(true);
            has.gameObject.SetActive(false);
        }
    }
}
