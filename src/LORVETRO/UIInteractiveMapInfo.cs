/*
 * A map node that collects the MapInfo entries it covers and marks itself with a player marker and
 * a mission marker. InitGlobal matches entries by map range (mapRangeList) or by explicit id
 * (mapIdList). InitLevel matches by the single mapId. Both append to mapInfoList, which neither
 * method clears, so a second call adds the entries again. Markers are instantiated as children of
 * this transform. GetCenterOffset places them at the BoxCollider2D offset, or at the origin when
 * there is no collider.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;
namespace LORVETRO
{
	/// <summary>
	/// UI地图
	/// </summary>
	public class UIInteractiveMapInfo : UIInteractive
	{
		public void InitGlobal(Dictionary<EGameMap, MapInfo> dic, UIMap uiMap)
		{
			foreach (var item in dic)
			{
				//主城 
				if (mapRangeList.Count > 0)
				{ 
					// An entry is added once if its range is listed and once more if its id is
					// also listed, so an entry matching both appears twice.
					var mapRange = FTHelper.GetMapRange(item.Key);
					if (mapRangeList.Contains(mapRange)) 
					{
						mapInfoList.Add(item.Value);
					}
				}
				if (mapIdList.Count > 0 && mapIdList.Contains(item.Key))
				{
					mapInfoList.Add(item.Value);
				}
			}

			//出现自己 
			bool existsPlayer = false;
			// The player marker appears when the current map's range or id is listed. Contains on
			// an empty list is simply false.
			var retrieveRange = FTHelper.GetMapRange(MapMgr.nowMapId);
			if (mapRangeList.Contains(retrieveRange))
			{
				existsPlayer = true;
			} 
			if (!existsPlayer && mapIdList.Count > 0)
			{
				existsPlayer = mapIdList.Contains(MapMgr.nowMapId);
			}
			if (existsPlayer)
			{
				var go = MonoBehaviour.Instantiate(uiMap.playerPrefab);
				go.transform.SetParent(transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one * 0.8f;
				go.SetActive(true);
			}

			//出现任务图标 
			if (mapInfoList.Count > 0)
			{
				// A main-line NPC wins over a branch NPC. Scanning stops at the first main-line
				// NPC, because nothing found later can change the choice.
				bool existsMainLine = false;
				bool existsBranc = false;
				foreach (var mapInfo in mapInfoList)
				{
					foreach (var npcInfo in mapInfo.npcInfo.Values)
					{
						if (npcInfo.missionMainLine)
						{
							existsMainLine = true;
							break;
						}
						if (npcInfo.missionBranch)
						{
							existsBranc = true;
						}
					}
					if (existsMainLine)
					{
						break;
					}
				}
				// If neither flag is set, the prefab is null and no mission marker is created.
				GameObject prefab = existsMainLine ? uiMap.missionMainPrefab : (existsBranc ? uiMap.missionBranchPrefab : null);
				if (prefab != null)
				{
					var go = MonoBehaviour.Instantiate(prefab);
					go.transform.SetParent(transform);
					go.transform.localPosition = GetCenterOffset();
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					TweenPosition tween = go.GetComponent<TweenPosition>();
					if (tween)
					{
						// The prefab's tween endpoints are overwritten to y = 2 and y = -2.
						tween.from = new Vector3(0f, 2f, 0f);
						tween.to = new Vector3(0f, -2f, 0f);
					}
				}
			}
		}

		public void InitLevel(Dictionary<EGameMap, MapInfo> dic, UIMap uiMap)
		{
			foreach (var item in dic)
			{
				//关卡 
				if (mapId == item.Key)
				{
					mapInfoList.Add(item.Value);
				}
			}

			if (mapId == MapMgr.nowMapId)
			{
				GameObject prefab = uiMap.playerPrefab;
				// The hero prefab replaces the player prefab while character shi is not open.
				if (!(Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy).OpenData.CheckCharacterOpen((int)ECharacter.shi))
				{
					prefab = uiMap.heroPrefab;
				}
				//出现自己
				var go = MonoBehaviour.Instantiate(prefab);
				go.transform.SetParent(transform);
				go.transform.localPosition = GetCenterOffset();
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
			}

		}

		/// <summary>
		/// 获取中心点偏移量
		/// </summary>
		/// <returns></returns>
		public Vector3 GetCenterOffset()
		{
			Vector3 offset = Vector3.zero;
			BoxCollider2D boxCollider = this.gameObject.GetComponent<BoxCollider2D>();
			if (boxCollider != null)
			{
				offset = boxCollider.offset;
			}
			return offset;
		}


		/// <summary>
		/// 地图列表 
		/// </summary>
		[Header("主城地图")]
		public List<EMapRange> mapRangeList = new();
		/// <summary>
		/// Explicit map ids, matched in addition to the ranges above.
		/// </summary>
		public List<EGameMap> mapIdList = new List<EGameMap>();
		/// <summary>
		/// These lists are runtime only and are not serialized.
		/// </summary>
		[System.NonSerialized]
		public List<MapInfo> mapInfoList = new List<MapInfo>();
		[System.NonSerialized]
		public List<UIInteractive> itemInteractiveList = new List<UIInteractive>();


		/// <summary>
		/// 副本地图 
		/// </summary>
		[Header("副本地图")]
		public EGameMap mapId;
	}
}
