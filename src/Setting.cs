/*
 * Protobuf row of game-wide settings such as chest costs, ad rewards and gold per pickup or
 * delivery, loaded by SettingManager and keyed by ID.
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

/// <summary>
/// Money reads PickGold from GetAllItem()[0], the first row in table order, so that row's values
/// are the ones used for scene gold.
/// </summary>
[ProtoContract()]
public class Setting
{
	/// <summary>
	/// ID
	/// </summary>
	
	[DescriptionAttribute("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 单抽消耗金币
	/// </summary>
	
	[DescriptionAttribute("单抽消耗金币")]
	[ProtoMember(2)]
	public int ChestOne;
	/// <summary>
	/// 十连抽消耗钻石
	/// </summary>
	
	[DescriptionAttribute("十连抽消耗钻石")]
	[ProtoMember(3)]
	public int ChestTen;
	/// <summary>
	/// 看广告赠送钻石
	/// </summary>
	
	[DescriptionAttribute("看广告赠送钻石")]
	[ProtoMember(4)]
	public int AdvGem;
	/// <summary>
	/// 五小时奖励金币
	/// </summary>
	
	[DescriptionAttribute("五小时奖励金币")]
	[ProtoMember(5)]
	public int[] AdvGold;
	/// <summary>
	/// 场景中拾取金币
	/// </summary>
	
	[DescriptionAttribute("场景中拾取金币")]
	[ProtoMember(6)]
	public int PickGold;
	/// <summary>
	/// 接送一次货物奖励金币
	/// </summary>
	
	[DescriptionAttribute("接送一次货物奖励金币")]
	[ProtoMember(7)]
	public int GoodsGold;
}

/// <summary>
/// Rows are also reachable by ID through GetItem, which returns null for an unknown ID.
/// </summary>
public class SettingManager : TableManager<global::Setting, SettingManager>
{
	public override long Key(global::Setting item)
	{
		return (long)item.ID;
	}
}
