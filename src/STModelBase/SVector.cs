/*
 * Serializable value types that hold plain float or int components. Each converts from and to
 * Unity's Vector2, Vector3 or Vector3Int, so the same values can be stored in save and map data
 * and then used in the engine. Conversions build new values, so changing a converted vector leaves
 * the stored struct unchanged.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    // 可序列化的二维向量（存档和地图数据用，字段即存档布局）
    [Serializable]
    public struct SVector2
    {
        public float x;
        public float y;

        public SVector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public SVector2(Vector2 v)
        {
            x = v.x;
            y = v.y;
        }

        /// <summary>
        /// A new Vector2 is built on each read; assigning to its fields doesn't touch x and y here.
        /// </summary>
        public Vector2 V2
        {
            get { return new Vector2(x, y); }
        }
    }

    // 可序列化的三维向量（存档和地图数据用，字段即存档布局）
    [Serializable]
    public struct SVector3
    {
        public float x;
        public float y;
        public float z;

        public SVector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // 三个分量相同（如统一缩放）
        public SVector3(float v)
        {
            x = v;
            y = v;
            z = v;
        }

        public SVector3(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public Vector3 V3
        {
            get { return new Vector3(x, y, z); }
        }

        /// <summary>
        /// Each of these static properties builds a fresh value on every read, so no shared
        /// instance can be changed by a caller.
        /// </summary>
        public static SVector3 zero
        {
            get { return new SVector3(0f, 0f, 0f); }
        }

        public static SVector3 one
        {
            get { return new SVector3(1f, 1f, 1f); }
        }

        /// <summary>
        /// left and right lie on the x axis, matching Vector3.left and Vector3.right.
        /// </summary>
        public static SVector3 left
        {
            get { return new SVector3(-1f, 0f, 0f); }
        }

        public static SVector3 right
        {
            get { return new SVector3(1f, 0f, 0f); }
        }
    }

    // 可序列化的整数三维向量（地图格子，放在 HashSet 里，按值相等）
    [Serializable]
    public struct SVector3Int
    {
        /// <summary>
        /// All three fields are ints, so the default struct equality compares x, y and z exactly.
        /// Two cells are equal only when every coordinate matches.
        /// </summary>
        public int x;
        public int y;
        public int z;

        public SVector3Int(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3Int V3
        {
            get { return new Vector3Int(x, y, z); }
        }
    }
}
