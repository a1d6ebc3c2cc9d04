/*
 * File helpers: one reads a whole file into memory, the other builds a path under
 * persistentDataPath and creates a directory there.
 */
using System.IO;
using UnityEngine;

namespace Stars
{
    public static class STUtils
    {
        // 读出数据文件（本地路径或 file:// 地址）的全部内容
        public static Stream WWWReadStream(string path)
        {
            if (path.StartsWith("file://"))
            {
                path = path.Substring("file://".Length);
            }
            // The whole file is read at once, and the returned stream starts at position 0. A
            // missing file throws from File.ReadAllBytes.
            return new MemoryStream(File.ReadAllBytes(path));
        }

        // 可写目录 persistentDataPath 下的路径，目录不存在时创建
        public static string getPersistentPathWrite(string relativePath)
        {
            string path = Application.persistentDataPath + "/" + relativePath;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
