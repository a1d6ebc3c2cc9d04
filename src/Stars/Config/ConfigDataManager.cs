/*
 * Loads JSON config tables on first request and caches them per row type for the rest of the run.
 * GetTable reads the file and deserializes it into a List of the row type. It then copies the rows
 * into an array and indexes them by each row's id, found by reflection. All the public getters
 * share that cached table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using LORVETRO;
using UnityEngine;

namespace Stars
{
    // 配置表：data/Tables/<行类名>.json（行的数组，键为行类的字段名），按类型缓存；以行的 id 为键；文件不存在时为空表
    public static class ConfigDataManager
    {
        private class Table
        {
            public IConfig[] rows;
            public Dictionary<uint, IConfig> dic;
        }

        private static readonly Dictionary<Type, Table> tables_ = new Dictionary<Type, Table>();

        private static readonly JsonSerializerOptions jsonOptions_ = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public static T GetDataById<T>(uint id) where T : class, IConfig
        {
            IConfig row;
            // Returns null when no row has this id, or when the stored row is not a T.
            GetTable(typeof(T)).dic.TryGetValue(id, out row);
            return row as T;
        }

        public static Dictionary<uint, IConfig> GetDataDictionary<T>() where T : IConfig
        {
            // Returns the cached dictionary itself, so any changes a caller makes affect later
            // lookups.
            return GetTable(typeof(T)).dic;
        }

        public static IConfig[] GetDataArrByName<T>() where T : IConfig
        {
            return GetTable(typeof(T)).rows;
        }

        public static IConfig[] GetDataArrByName(Type type)
        {
            return GetTable(type).rows;
        }

        private static Table GetTable(Type type)
        {
            Table table;
            if (tables_.TryGetValue(type, out table))
            {
                return table;
            }

            // A missing file still produces a cached empty table, so the disk is not checked again
            // for that type.
            table = new Table { rows = new IConfig[0], dic = new Dictionary<uint, IConfig>() };
            string path = Application.streamingAssetsPath + "/Tables/" + type.Name + ".json";
            if (File.Exists(path))
            {
                // IncludeFields lets public fields deserialize, and the enum converter reads enum
                // values written as names.
                IList list = (IList)JsonSerializer.Deserialize(File.ReadAllText(path), typeof(List<>).MakeGenericType(type), jsonOptions_);
                table.rows = new IConfig[list.Count];
                list.CopyTo(table.rows, 0);

                MemberInfo idMember = GetIdMember(type);
                foreach (IConfig row in table.rows)
                {
                    // Ids go through Convert.ToUInt32. A later row with the same id overwrites the
                    // earlier one in dic, while rows keeps both in file order.
                    table.dic[Convert.ToUInt32(GetValue(idMember, row))] = row;
                }
            }
            tables_.Add(type, table);
            return table;
        }

        // 行的 id 字段（或属性）
        private static MemberInfo GetIdMember(Type type)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            // IgnoreCase also matches Id or ID, and a field takes precedence over a property.
            MemberInfo member = type.GetField("id", flags);
            if (member == null)
            {
                member = type.GetProperty("id", flags);
            }
            return member;
        }

        private static object GetValue(MemberInfo member, object row)
        {
            FieldInfo field = member as FieldInfo;
            if (field != null)
            {
                return field.GetValue(row);
            }
            return ((PropertyInfo)member).GetValue(row);
        }
    }
}
