// Stand-in for the SimpleSQL plugin's SimpleSQLManager (namespace SimpleSQL): hands on to sqlite-net-pcl.
// The database is <Application.persistentDataPath>/save.db, created the first time by running the SQL
// script of the TextAsset named by databaseFile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SQLite;
using SQLitePCL;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>Name of the TextAsset (under Resources) holding the schema script.</summary>
        public string databaseFile = "SaveSchema";

        public string DatabasePath => Path.Combine(Application.persistentDataPath, "save.db");

        SQLiteConnection Open()
        {
            string path = DatabasePath;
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

        /// <summary>The first row of the query as a T (columns to public fields or properties by name), or default.</summary>
        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
        {
            recordExists = false;
            using var conn = Open();
            int rc = raw.sqlite3_prepare_v2(conn.Handle, sql, out sqlite3_stmt stmt);
            if (rc != raw.SQLITE_OK)
                throw SQLiteException.New((SQLite3.Result)rc, raw.sqlite3_errmsg(conn.Handle).utf8_to_string());
            using (stmt)
            {
                args ??= new object[0];
                for (int i = 0; i < args.Length; i++) Bind(stmt, i + 1, args[i]);
                rc = raw.sqlite3_step(stmt);
                if (rc == raw.SQLITE_DONE) return default;
                if (rc != raw.SQLITE_ROW)
                    throw SQLiteException.New((SQLite3.Result)rc, raw.sqlite3_errmsg(conn.Handle).utf8_to_string());
                var record = new T();
                object boxed = record;
                for (int c = 0; c < raw.sqlite3_column_count(stmt); c++)
                    SetMember(boxed, raw.sqlite3_column_name(stmt, c).utf8_to_string(), ReadColumn(stmt, c));
                recordExists = true;
                return (T)boxed;
            }
        }

        static void Bind(sqlite3_stmt stmt, int index, object value)
        {
            switch (value)
            {
                case null: raw.sqlite3_bind_null(stmt, index); break;
                case string s: raw.sqlite3_bind_text(stmt, index, s); break;
                case bool b: raw.sqlite3_bind_int(stmt, index, b ? 1 : 0); break;
                case int or long or short or byte or uint or sbyte or ushort: raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value)); break;
                case float or double or decimal: raw.sqlite3_bind_double(stmt, index, Convert.ToDouble(value)); break;
                case byte[] bytes: raw.sqlite3_bind_blob(stmt, index, bytes); break;
                case Enum e: raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(e)); break;
                default: raw.sqlite3_bind_text(stmt, index, value.ToString()); break;
            }
        }

        static object ReadColumn(sqlite3_stmt stmt, int c)
        {
            switch (raw.sqlite3_column_type(stmt, c))
            {
                case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, c);
                case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, c);
                case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, c).ToArray();
                case raw.SQLITE_NULL: return null;
                default: return raw.sqlite3_column_text(stmt, c).utf8_to_string();
            }
        }

        static readonly Dictionary<(Type, string), MemberInfo> sMembers = new Dictionary<(Type, string), MemberInfo>();

        static void SetMember(object target, string column, object value)
        {
            Type type = target.GetType();
            if (!sMembers.TryGetValue((type, column), out var member))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
                member = (MemberInfo)type.GetProperty(column, flags) ?? type.GetField(column, flags);
                sMembers[(type, column)] = member;
            }
            if (member is PropertyInfo p && p.CanWrite) p.SetValue(target, ConvertTo(value, p.PropertyType));
            else if (member is FieldInfo f) f.SetValue(target, ConvertTo(value, f.FieldType));
        }

        static object ConvertTo(object value, Type to)
        {
            Type t = Nullable.GetUnderlyingType(to) ?? to;
            if (value == null) return to.IsValueType && Nullable.GetUnderlyingType(to) == null ? Activator.CreateInstance(to) : null;
            if (t.IsInstanceOfType(value)) return value;
            if (t == typeof(string)) return value is byte[] b ? System.Text.Encoding.UTF8.GetString(b) : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return System.Convert.ToInt64(value) != 0;
            if (t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt64(value));
            return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
