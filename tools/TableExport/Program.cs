// TableExport: writes the designers' sheets (tables/<RowClass>.csv) as the table assets the game reads
// (Resources/Table/<RowClass>.bytes). Each CSV's header names the row class's fields by their
// [Description]; the rows become an ItemArray of that class, serialised with protobuf-net, compressed
// with the game's Zlib.Compress, then every byte but an appended last one is XORed with that last byte
// (what TableManager undoes).
// Usage: dotnet run --project tools/TableExport -- tables Resources/Table
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>Same wire format as TableManager's private ItemArray: the rows in field 1.</summary>
[ProtoContract]
public class ItemArray<T>
{
    [ProtoMember(1)]
    public T[] Items;
}

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: TableExport <tables folder> <output folder>");
            return 2;
        }
        Directory.CreateDirectory(args[1]);
        var gameAssembly = typeof(Zlib).Assembly;
        int failures = 0;
        foreach (var path in Directory.GetFiles(args[0], "*.csv").OrderBy(p => p, StringComparer.Ordinal))
        {
            var name = Path.GetFileNameWithoutExtension(path);
            try
            {
                var rowType = gameAssembly.GetType(name, true);
                var rows = ReadRows(path, rowType);
                var bytes = Encode(name, rowType, rows);
                File.WriteAllBytes(Path.Combine(args[1], name + ".bytes"), bytes);
                Console.WriteLine($"{name}: {rows.Length} rows, {bytes.Length} bytes");
            }
            catch (Exception e)
            {
                failures++;
                Console.Error.WriteLine($"{name}: {e.Message}");
            }
        }
        return failures == 0 ? 0 : 1;
    }

    /// <summary>Reads a CSV into row objects, mapping each header cell to the field with that Description.</summary>
    static Array ReadRows(string path, Type rowType)
    {
        var fields = rowType.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => f.GetCustomAttribute<DescriptionAttribute>() != null)
            .ToDictionary(f => f.GetCustomAttribute<DescriptionAttribute>().Description);
        var records = ParseCsv(File.ReadAllText(path, Encoding.UTF8));
        if (records.Count == 0)
            throw new InvalidDataException("no header");
        var header = records[0];
        var columns = new FieldInfo[header.Count];
        for (int i = 0; i < header.Count; i++)
        {
            if (!fields.TryGetValue(header[i], out columns[i]))
                throw new InvalidDataException($"column '{header[i]}' is not a [Description] of {rowType.Name}");
        }
        var rows = Array.CreateInstance(rowType, records.Count - 1);
        for (int r = 1; r < records.Count; r++)
        {
            var record = records[r];
            if (record.Count != header.Count)
                throw new InvalidDataException($"line {r + 1}: {record.Count} cells, header has {header.Count}");
            var row = Activator.CreateInstance(rowType);
            for (int c = 0; c < columns.Length; c++)
            {
                try
                {
                    columns[c].SetValue(row, Convert(record[c], columns[c].FieldType));
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    throw new InvalidDataException($"line {r + 1}, column '{header[c]}': '{record[c]}' ({e.Message})");
                }
            }
            rows.SetValue(row, r - 1);
        }
        return rows;
    }

    /// <summary>An empty cell is the type's default (null for strings and arrays); arrays split on '|'.</summary>
    static object Convert(string text, Type type)
    {
        if (type.IsArray)
        {
            if (text.Length == 0)
                return null;
            var parts = text.Split('|');
            var array = Array.CreateInstance(type.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++)
                array.SetValue(Convert(parts[i].Trim(), type.GetElementType()), i);
            return array;
        }
        if (type == typeof(string))
            return text.Length == 0 ? null : text;
        if (text.Length == 0)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsEnum)
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)
                ? Enum.ToObject(type, n) : Enum.Parse(type, text);
        if (type == typeof(bool))
            return text == "1" || bool.Parse(text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>RFC 4180: comma-separated, double quotes around cells holding commas, quotes or line breaks.</summary>
    static List<List<string>> ParseCsv(string text)
    {
        var records = new List<List<string>>();
        var record = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false, any = false;
        int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else cell.Append(ch);
                continue;
            }
            switch (ch)
            {
                case '"': quoted = true; any = true; break;
                case ',': record.Add(cell.ToString()); cell.Clear(); any = true; break;
                case '\r': break;
                case '\n':
                    if (any || cell.Length > 0) { record.Add(cell.ToString()); records.Add(record); }
                    record = new List<string>(); cell.Clear(); any = false;
                    break;
                default: cell.Append(ch); any = true; break;
            }
        }
        if (any || cell.Length > 0) { record.Add(cell.ToString()); records.Add(record); }
        return records;
    }

    /// <summary>protobuf-net ItemArray, Zlib.Compress, then the XOR scramble with the key appended last.</summary>
    static byte[] Encode(string name, Type rowType, Array rows)
    {
        var arrayType = typeof(ItemArray<>).MakeGenericType(rowType);
        var itemArray = Activator.CreateInstance(arrayType);
        arrayType.GetField("Items").SetValue(itemArray, rows);
        byte[] raw;
        using (var stream = new MemoryStream())
        {
            RuntimeTypeModel.Default.Serialize(stream, itemArray);
            raw = stream.ToArray();
        }
        var packed = Zlib.Compress(raw);
        var key = KeyFor(name);
        var result = new byte[packed.Length + 1];
        for (int i = 0; i < packed.Length; i++)
            result[i] = (byte)(packed[i] ^ key);
        result[packed.Length] = key;
        return result;
    }

    /// <summary>A deterministic non-zero byte from the table name.</summary>
    static byte KeyFor(string name)
    {
        int hash = 17;
        foreach (char ch in name)
            hash = (hash * 31 + ch) & 0xFFFF;
        return (byte)(hash % 255 + 1);
    }
}
