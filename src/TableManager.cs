/*
 * Generic singleton base whose constructor loads the asset named after the row type, XORs every
 * byte but the last with that last byte, zlib-inflates the result and protobuf-decodes an array of
 * rows, then maps each row's Key to its index. Subclasses define Key; readers use GetItem,
 * GetAllItem, GetItems and ForEach.
 */
using System;
using System.Collections.Generic;

public abstract class TableManager<T, U> : Singleton<U>
{
	private SortedDictionary<long,int> mItemMap = new SortedDictionary<long,int>();
	private ItemArray mItemArray;

	public abstract long Key(T item);

	public delegate bool CallbackHandler(T item);

	internal TableManager()
	{
		var table_name = typeof(T).ToString();
		var textasset = ResourcesManager.Load<UnityEngine.TextAsset>("Table", table_name);
		// A missing asset leaves the map empty and mItemArray null: GetItem then returns default,
		// and GetAllItem returns null.
		if (textasset == null) {
			UnityEngine.Debug.LogErrorFormat("TableManager: 找不到表格数据数据[{0}]", table_name);
			return ;
		}

		var bytes = textasset.bytes;

		var xorKey = bytes[bytes.Length - 1];
		for(int i = 0; i < bytes.Length - 1; ++i) {
			bytes[i] ^= xorKey;
		}

		bytes = Zlib.DeCompress(bytes);
		mItemArray = Global.Deserialize<ItemArray>(bytes);
		for (int i = 0; i < mItemArray.Items.Length; ++i) {
			var k = Key(mItemArray.Items[i]);
			// A repeated key logs the row index, then the map points at the later row.
			if (mItemMap.ContainsKey(k)) {
				UnityEngine.Debug.LogErrorFormat("TableManager: 存在重复Key表格数据[{0}] ID[{1}]", table_name, i);
			}

			mItemMap[k] = i;
		}
	}

	public T GetItem(long key)
	{
		var value = 0;
		if (mItemMap.TryGetValue(key, out value)) {
			return mItemArray.Items[value];
		}

		return default(T);
	}

	public T[] GetAllItem()
	{
		return mItemArray.Items;
	}

	public ArraySegment<T> GetItems(int key)
	{
		// Keys are grouped by their upper 32 bits: key 2 spans 8589934592 up to, but not
		// including, 12884901888.
		var start = ((long)key) << 32;
		var end = ((long)(key + 1)) << 32;
		var startIndex = 0;
		var count = 0;
		var array = mItemArray.Items;

		// Both scans assume Items ascend by Key; the run ends at the first key at or past end.
		for ( ; startIndex < array.Length && Key(array[startIndex]) < start; ++startIndex) {
		}

		for ( ; (startIndex + count) < array.Length && Key(array[startIndex + count]) < end; ++count) {
		}

		return new ArraySegment<T>(array, startIndex, count);
	}

	public void ForEach(int key, CallbackHandler handler)
	{
		var items = GetItems(key);

		for (int i = 0; i < items.Count; ++i) {
			var item = items.Array[items.Offset + i];
			if (!handler(item)) {
				break;
			}
		}
	}

	[ProtoBuf.ProtoContract()]
	private class ItemArray
	{
		[ProtoBuf.ProtoMember(1)]
		public T[] Items;
	}
}
