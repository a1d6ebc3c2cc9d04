/*
 * Scans a map's tile grid to build a list of blocked cells, or of open cells in movable mode,
 * writes each list to a binary .gcell file and reads such files back. A run switches to a map
 * through MapMgr.ChangeMap, and its completion callback calls HandleCellData, which scans the
 * cells, exports them through ExportCell and installs them in MapMgr's obstacle table. The batch
 * run walks every EGameMap value in a coroutine, using allowNextMap as a gate that HandleCellData
 * reopens, so maps are handled one at a time. FTConfig.generatingCellBlock is set when a run
 * starts and cleared after the single-map callback or after the batch loop. ImportCell is the
 * static reader for the same relative paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class MapCellService : SingletonMonoBehaviour<MapCellService>
    {
        /// <summary>
        /// 生成单张地图的数据
        /// </summary>
        public void GenerateCellData(EGameMap targetMapId, bool movable)
        {
            // The flag is cleared only inside the callback, after the map has been scanned and
            // exported.
            FTConfig.generatingCellBlock = true;
            GameFacade.GetMapMgr().ChangeMap(targetMapId, () =>
            {
                HandleCellData(targetMapId, movable);
                FTConfig.generatingCellBlock = false;
            }, true, false);
        }

        /// <summary>
        /// A summary that ExportCell grows by one "map/count" line per exported map and the batch
        /// run prints at its end; only GenerateAllCellData resets it.
        /// </summary>
        private string log;

        /// <summary>
        /// 生成所有的地图数据
        /// </summary>
        public void GenerateAllCellData(bool movable)
        {
            // The header line records which mode the summary that follows belongs to.
            log = movable ? "可移动模式\n" : "阻挡模式\n";

            StartCoroutine(IEGenerateAllCellData(movable));
        }

        private IEnumerator IEGenerateAllCellData(bool movable)
        {
            FTConfig.generatingCellBlock = true;
            allowNextMap = true;
            foreach (EGameMap tmpMapId in Enum.GetValues(typeof(EGameMap)))
            {
                // The Name member of EGameMap is skipped and not treated as a map.
                if (tmpMapId == EGameMap.Name) continue;

                // Polls every half second until the previous map's HandleCellData has reopened the
                // gate, so a new ChangeMap is never issued while a scan is pending.
                while (!allowNextMap)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                allowNextMap = false;
                GameFacade.GetMapMgr().ChangeMap(tmpMapId, () =>
                {
                    HandleCellData(tmpMapId, movable);
                }, true, false);
            }
            Debug.LogError(log);
            FTConfig.generatingCellBlock = false;
        }

        /// <summary>
        /// The gate shared between the batch coroutine and HandleCellData; it starts true so the
        /// first map proceeds at once.
        /// </summary>
        private bool allowNextMap = true;

        /// <summary>
        /// 处理单张地图的阻挡数据
        /// </summary>
        private void HandleCellData(EGameMap targetMapId, bool movable)
        {
            GameFacade.GetCameraMgr().cinemachineTrans.gameObject.SetActive(false);
            MapCell mapCell = new MapCell();

            MapMgr mgr = GameFacade.GetMapMgr();
            PathEngine pathEngine = GameFacade.GetMapMgr().pathEngine;
            float[] mapRangeX = mgr.GetMapRangeX();
            float[] mapRangeY = mgr.GetMapRangeY();

            // The bounds start at 0, so the scanned box always contains cell 0; for example,
            // corners landing on cells x 5 to 20 give a scan of x 0 to 20, and the range test
            // below drops the extra columns.
            int minX = 0;
            int maxX = 0;
            int minY = 0;
            int maxY = 0;
            foreach (var x in mapRangeX)
            {
                foreach (var y in mapRangeY)
                {
                    // Every pairing of the X and Y range values is converted, so all corners of
                    // the map rectangle contribute to the cell bounds.
                    Vector3Int v3 = pathEngine.tilemap.WorldToCell(new Vector3(x, y, FTConfig.mapZ));
                    if (v3.x < minX)
                    {
                        minX = v3.x;
                    }
                    if (v3.x > maxX)
                    {
                        maxX = v3.x;
                    }
                    if (v3.y < minY)
                    {
                        minY = v3.y;
                    }
                    if (v3.y > maxY)
                    {
                        maxY = v3.y;
                    }
                }
            }
            Debug.LogFormat(targetMapId.ToString() + "Cell范围：最小x{0}，最大x{1}，最小y{2}，最大y{3}", minX, maxX, minY, maxY);

            for (int tmpX = minX; tmpX <= maxX; tmpX++)
            {
                for (int tmpY = minY; tmpY <= maxY; tmpY++)
                {
                    SVector3Int cell = new SVector3Int(tmpX, tmpY, 0);
                    var worldPos = pathEngine.GetCellCenterPosition(cell.V3);
                    // A cell counts only if its centre lies inside the map range, with both ends
                    // inclusive; index 0 is used as the minimum and index 1 as the maximum.
                    bool posYes = !(worldPos.x < mapRangeX[0]) && !(worldPos.x > mapRangeX[1]) && !(worldPos.y < mapRangeY[0]) && !(worldPos.y > mapRangeY[1]);
                    if (posYes)
                    {
                        // The cell is recorded when GetBlock's result differs from movable: cells
                        // reported true in obstacle mode, or cells reported false in movable mode.
                        bool hasTile = pathEngine.GetBlock(cell.V3, new string[] { "Map", "ResourcePoint", "Stair", "GroundThorn" });
                        //保存阻挡
                        if ((hasTile && !movable) || (!hasTile && movable))
                        {
                            mapCell.data.Add(cell);
                        }
                    }
                }
            }

            // The file is written before the in-memory table changes, matching ExportCell's aim of
            // saving each map as soon as it is done.
            ExportCell(targetMapId, mapCell, movable);

            // Any earlier entry for this map is removed first so Add does not throw on a duplicate
            // key.
            if (mgr.mapObstacleDic.ContainsKey(targetMapId))
            {
                mgr.mapObstacleDic.Remove(targetMapId);
            }
            mgr.mapObstacleDic.Add(targetMapId, mapCell.GetData());
            // The path engine's obstacle set is rebuilt from the updated table so the new cells
            // take effect on the current map right away.
            mgr.pathEngine.obstacleSet = mgr.GetTileObstacle();

            // Reopening the gate here lets the batch coroutine move on to the next map.
            allowNextMap = true;
        }

        /// <summary>
        /// 每生成一张地图的数据，先写入到文件，避免中途崩了取的时候还没写入
        /// </summary>
        public void ExportCell(EGameMap targetMapId, MapCell mapCell, bool movable)
        {
            // The file goes under Map/Movable or Map/Obstacle and is named after the map's enum
            // name, for example Map/Obstacle/<map>.gcell, the same layout ImportCell reads.
            string filePath = FTConfig.getLocalDataPath("Map/" + (movable ? "Movable/" : "Obstacle/") + targetMapId.ToString() + ".gcell");
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = null;
            try
            {
                file = File.Create(filePath);
                bf.Serialize(file, mapCell);
            }
            catch (Exception e)
            {
                // A failed write is only logged, and the run continues.
                Debug.Log(e.Message);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
                // Runs whether or not the write succeeded, so every processed map adds a summary
                // line and shows its cell count on screen.
                log += targetMapId.ToString() + "/" + mapCell.data.Count.ToString() + "\n";
                SingletonMonoBehaviour<UIService>.Instance.ShowFloatText("已保存" + targetMapId.ToString() + "数据文件，共" + mapCell.data.Count.ToString() + "条", 0);
            }
        }

        /// <summary>
        /// Returns a freshly constructed MapCell when reading or deserializing fails, after logging
        /// the error, so callers get an object even when the file is absent.
        /// </summary>
        public static MapCell ImportCell(EGameMap targetMapId, bool movable = false)
        {
            var mapCell = new MapCell();

            string fileName = "Map/" + (movable ? "Movable/" : "Obstacle/") + targetMapId.ToString() + ".gcell";
            if (FTConfig.useDataFile)
            {
                // With data files enabled, the relative name is used as a key into the data-file
                // table, and the path stored there replaces it.
                fileName = SingletonMonoBehaviour<TableService>.Instance.GetDataFileTable(fileName).filePath;
            }
            string wwwPath = FTConfig.getDataAssetPath(fileName);
            BinaryFormatter bf = new BinaryFormatter();
            Stream stream = null;
            try
            {
                stream = STUtils.WWWReadStream(wwwPath);
                // The stream must contain a MapCell serialized by BinaryFormatter, as ExportCell
                // writes it; any other content fails the cast or the deserialization and is caught
                // below.
                mapCell = (MapCell)bf.Deserialize(stream);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return mapCell;
        }
    }
}
