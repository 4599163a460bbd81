/*
 * Describes the base item table, with a name, type, quality, description, effect value and icon
 * for each item, and a manager that keys each row by the item ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//道具基础表
[ProtoContract]
public class ItemBase
{
	[Description("道具ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("道具名称")]
	[ProtoMember(2)]
	public string Name;
	[Description("道具类型")]
	[ProtoMember(3)]
	public int Type;
	[Description("品质")]
	[ProtoMember(4)]
	public int Quality;
	[Description("道具描述")]
	[ProtoMember(5)]
	public string Desc;
	[Description("效果值")]
	[ProtoMember(6)]
	public int Effect;
	[Description("图标")]
	[ProtoMember(7)]
	public string Icon;
	public ItemBase()
	{
	}

}
public class ItemBaseManager : TableManager<ItemBase,ItemBaseManager>
{
	public ItemBaseManager () {}
	/// <summary>
	/// Rows that share an ID map to the same key and cannot be told apart by it.
	/// </summary>
	public override long Key(ItemBase item){return item.ID;}

}
