/*
 * Reads and writes save files as binary-serialized objects under the persistent data directory,
 * and reads preset saves from the data asset folder. Writes go to a temporary file first, so the
 * old file stays in place if writing fails. Every read goes through ReadSaveFile, which returns
 * null for a missing file and for any deserialization error. SyncCloudSave applies the same
 * newer-wins rule to the system and manual saves. It copies whole files between the cloud and
 * local directories and replaces the in-memory object when the cloud copy wins.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace LORVETRO
{
    public static partial class FTConfig
    {
        // 存档目录：persistentDataPath/SaveDir
        private static string SaveDir
        {
            get
            {
                // Only ExportSaveData creates this directory. Reads that find no directory simply
                // see no file and return null.
                return Path.Combine(Application.persistentDataPath, "SaveDir");
            }
        }

        /// <summary>
        /// 存档文件名（System系统存档、Manual手动存档）
        /// </summary>
        public static string GetSaveFileName(string name)
        {
            return name + ".gsave";
        }

        /// <summary>
        /// 写存档：先写临时文件再替换，写失败时原存档不变
        /// </summary>
        public static bool ExportSaveData(object data, string fileName)
        {
            string path = Path.Combine(SaveDir, fileName);
            string tempPath = path + ".tmp";
            try
            {
                Directory.CreateDirectory(SaveDir);
                using (FileStream stream = File.Create(tempPath))
                {
                    new BinaryFormatter().Serialize(stream, data);
                }
                // Overwrites any existing save at path. If Serialize threw above, this line is
                // skipped: the old save is untouched and a partial .tmp file may be left beside
                // it.
                File.Move(tempPath, path, true);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("存档写入失败：" + path + "，" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 读存档，没有或读不了时为null
        /// </summary>
        public static T ImportSaveData<T>(string fileName) where T : class
        {
            return ReadSaveFile<T>(Path.Combine(SaveDir, fileName));
        }

        /// <summary>
        /// 读预置存档 data/SaveEntry/{name}.gsave（战斗体验、测试存档）
        /// </summary>
        public static SaveData ImportSaveEntry(string name)
        {
            return ReadSaveFile<SaveData>(getDataAssetPath("SaveEntry/" + name + ".gsave"));
        }

        /// <summary>
        /// Steam云存档（fromPath）与本地存档（toPath）同步：较新的一方覆盖另一方
        /// </summary>
        public static void SyncCloudSave(ref SystemSave systemSave, ref ManualSave manualSave, string fromPath, string toPath)
        {
            SyncCloudFile(ref systemSave, GetSaveFileName("System"), fromPath, toPath, s => s.time);
            SyncCloudFile(ref manualSave, GetSaveFileName("Manual"), fromPath, toPath, s => s.time);
        }

        private static void SyncCloudFile<T>(ref T local, string fileName, string cloudDir, string localDir, Func<T, DateTime> timeOf) where T : class
        {
            string cloudFile = Path.Combine(cloudDir, fileName);
            string localFile = Path.Combine(localDir, fileName);
            T cloud = ReadSaveFile<T>(cloudFile);
            // The cloud copy wins when it loads and either no local object exists or its time is
            // strictly later. Equal times fail both this test and the strictly-later test below,
            // so a tie copies nothing.
            if (cloud != null && (local == null || timeOf(cloud) > timeOf(local)))
            {
                local = cloud;
                Directory.CreateDirectory(localDir);
                File.Copy(cloudFile, localFile, true);
                Debug.Log("云存档较新，已复制到本地：" + fileName);
            }
            else if (local != null && File.Exists(localFile) && (cloud == null || timeOf(local) > timeOf(cloud)))
            {
                // Local is pushed only when the file exists on disk as well as in memory, so an
                // object that was never exported is not copied up.
                Directory.CreateDirectory(cloudDir);
                File.Copy(localFile, cloudFile, true);
                Debug.Log("本地存档较新，已复制到云存档：" + fileName);
            }
        }

        private static T ReadSaveFile<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    // The as cast yields null when the file holds a different type, and callers
                    // cannot tell this apart from a missing save.
                    return new BinaryFormatter().Deserialize(stream) as T;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("存档读取失败：" + path + "，" + e.Message);
                return null;
            }
        }
    }
}
