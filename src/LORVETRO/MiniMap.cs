/*
 * Holds minimap data. The constructor fills in placeholder data with one level of five rooms.
 * ImportMapData replaces it with minimap.gmap read through BinaryFormatter, and ExportData writes
 * the current data to the same path.
 */
namespace LORVETRO
{
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using System.Runtime.Serialization.Formatters.Binary;
    using System;
    using Stars;

    public class MiniMap
    {
        
        public MiniMapData data;
        
        public MiniMap()
        {
            Load();
        }

        public void Load()
        {
            data = new MiniMapData();
            data.levels = new List<LevelsData>();

            data.levels.Add(new LevelsData());
            data.levels[0].rooms = new List<RoomData>();
            data.levels[0].id = 0;
            for (int j = 0; j < 5; ++j)
            {
                // Each placeholder room uses j for all three arguments, giving rooms (0,0,0)
                // through (4,4,4).
                data.levels[0].rooms.Add(new RoomData(j, j, j));
            }
        }

        public void Unload()
        {
            // After Unload, data stays null until Load or an import runs.
            data = null;
        }


        public static MiniMap ImportMapData()
        {
            String path = FTConfig.getDataAssetPath("minimap.gmap");
            BinaryFormatter bf = new BinaryFormatter();
            Stream file = null;
            // The map is built first, so a failed read still returns the constructor's placeholder
            // data.
            MiniMap map = new MiniMap();
            try
            {
                file = STUtils.WWWReadStream(path);
                map.data = (MiniMapData)bf.Deserialize(file);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller gets a map either way.
                UnityEngine.Debug.Log(ex.Message);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
            return map;
        }

        // 编辑器导出数据
        public void ExportData()
        {
            String path = FTConfig.getDataAssetPath("minimap.gmap");
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = null;
            try
            {
                 // File.Create overwrites any existing file at the path.
                 file = File.Create(path);
                 bf.Serialize(file, data);
                
            }
            catch (Exception ex)
            {                
                UnityEngine.Debug.Log(ex.Message);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
        }
    }

}
