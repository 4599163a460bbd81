/*
 * Protobuf row for a reward with a name, description, gold, gems and an Items array, loaded by
 * RewardBaseManager and keyed by RewardID.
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
/// Field tags 1 to 6 must match the stored table data; Items is read as a repeated int field.
/// </summary>
[ProtoContract()]
public class RewardBase
{
	/// <summary>
	/// 奖励ID
	/// </summary>
	
	[DescriptionAttribute("奖励ID")]
	[ProtoMember(1)]
	public int RewardID;
	/// <summary>
	/// 奖励名称
	/// </summary>
	
	[DescriptionAttribute("奖励名称")]
	[ProtoMember(2)]
	public string RewardName;
	/// <summary>
	/// 奖励描述
	/// </summary>
	
	[DescriptionAttribute("奖励描述")]
	[ProtoMember(3)]
	public string RewardDesc;
	/// <summary>
	/// 游戏币
	/// </summary>
	
	[DescriptionAttribute("游戏币")]
	[ProtoMember(4)]
	public int Gold;
	/// <summary>
	/// 钻石
	/// </summary>
	
	[DescriptionAttribute("钻石")]
	[ProtoMember(5)]
	public int Gem;
	/// <summary>
	/// 道具
	/// </summary>
	
	[DescriptionAttribute("道具")]
	[ProtoMember(6)]
	public int[] Items;
}

/// <summary>
/// GetItem returns null for a RewardID not in the table, since the default of this class type is
/// null.
/// </summary>
public class RewardBaseManager : TableManager<global::RewardBase, RewardBaseManager>
{
	public override long Key(global::RewardBase item)
	{
		return (long)item.RewardID;
	}
}
