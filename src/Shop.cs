/*
 * Protobuf row for a shop entry giving an item ID, gem price and purchase limit, loaded by
 * ShopManager and keyed by the purchase ID.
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
public class Shop
{
	/// <summary>
	/// 购买ID
	/// </summary>
	
	[DescriptionAttribute("购买ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 道具ID
	/// </summary>
	
	[DescriptionAttribute("道具ID")]
	[ProtoMember(2)]
	public int ItemID;
	/// <summary>
	/// 钻石
	/// </summary>
	
	[DescriptionAttribute("钻石")]
	[ProtoMember(3)]
	public int Gem;
	/// <summary>
	/// 限购数量
	/// </summary>
	
	[DescriptionAttribute("限购数量")]
	[ProtoMember(4)]
	public int Num;
}

/// <summary>
/// The key is ID, not ItemID, so one item can appear in several entries.
/// </summary>
public class ShopManager : TableManager<global::Shop, ShopManager>
{
	public override long Key(global::Shop item)
	{
		return (long)item.ID;
	}
}
