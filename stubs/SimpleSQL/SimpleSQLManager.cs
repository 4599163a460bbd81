// Stand-in for the SimpleSQL plugin's SimpleSQLManager (namespace SimpleSQL): hands on to sqlite-net-pcl.
// The database is <Application.persistentDataPath>/save.db, created the first time by running the SQL
// script of the TextAsset named by databaseFile.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using SQLitePCL;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>Name of the TextAsset (under Resources) holding the schema script.</summary>
        public string databaseFile = "SaveSchema";

        SQLiteConnection Open()
        {
            string path = Path.Combine(Application.persistentDataPath, "save.db");
            bool fresh = !File.Exists(path);
            var conn = new SQLiteConnection(path);
            if (!fresh) return conn;
            try
            {
                var schema = Resources.Load<TextAsset>(databaseFile);
                if (schema == null) throw new InvalidOperationException("SimpleSQLManager: no schema asset " + databaseFile);
                if (raw.sqlite3_exec(conn.Handle, schema.text, out string error) != raw.SQLITE_OK)
                    throw new InvalidOperationException("SimpleSQLManager: schema failed: " + error);
                return conn;
            }
            catch
            {
                conn.Dispose();
                File.Delete(path);
                throw;
            }
        }

        /// <summary>Runs a statement with ? parameters; gives the number of rows changed.</summary>
        public int Execute(string sql, params object[] args)
        {
            using var conn = Open();
            return conn.Execute(sql, args ?? new object[0]);
        }

        /// <summary>The first row of the query as a T (columns to public properties by name), or default.</summary>
        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
        {
            using var conn = Open();
            List<T> rows = conn.Query<T>(sql, args ?? new object[0]);
            recordExists = rows.Count > 0;
            return recordExists ? rows[0] : default;
        }
    }
}
