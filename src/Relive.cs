/*
 * Protobuf row pairing a revive count with its price; ReliveManager loads the table and finds rows
 * by that count through GetItem.
 */
using System.ComponentModel;
using ProtoBuf;

#pragma warning disable CS0162
#pragma warning disable CS1572
#pragma warning disable CS3021
#pragma warning disable CS1591
#pragma warning disable CS3019
#pragma warning disable CS0108
#pragma warning disable CS0109
#pragma warning disable CS0414

[ProtoContract()]
public class Relive
{
	/// <summary>
	/// 复活次数
	/// </summary>
	
	[DescriptionAttribute("复活次数")]
	[ProtoMember(1)]
	public int Id;
	/// <summary>
	/// 价格
	/// </summary>
	
	[DescriptionAttribute("价格")]
	[ProtoMember(2)]
	public int Price;
}

/// <summary>
/// Id is the key, so a repeated count keeps only the later row.
/// </summary>
public class ReliveManager : TableManager<global::Relive, ReliveManager>
{
	public override long Key(global::Relive item)
	{
		return (long)item.Id;
	}
}
