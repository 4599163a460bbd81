/*
 * Protobuf row type for the player level table plus its manager, which loads every row through
 * TableManager and indexes it by ID.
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
/// ProtoMember numbers are the field tags in the stored table data, so changing one stops that
/// field from loading.
/// </summary>
[ProtoContract()]
public class PlayerLevelUp
{
	/// <summary>
	/// 等级
	/// </summary>
	
	[DescriptionAttribute("等级")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 血量加成(百分比)
	/// </summary>
	
	[DescriptionAttribute("血量加成(百分比)")]
	[ProtoMember(2)]
	public int HP;
	/// <summary>
	/// 所需金币（橙）
	/// </summary>
	
	[DescriptionAttribute("所需金币（橙）")]
	[ProtoMember(3)]
	public int Gold_Orange;
	/// <summary>
	/// 所需金币（紫）
	/// </summary>
	
	[DescriptionAttribute("所需金币（紫）")]
	[ProtoMember(4)]
	public int Gold_Purple;
	/// <summary>
	/// 所需金币（蓝）
	/// </summary>
	
	[DescriptionAttribute("所需金币（蓝）")]
	[ProtoMember(5)]
	public int Gold_Blue;
	/// <summary>
	/// 所需金币（绿）
	/// </summary>
	
	[DescriptionAttribute("所需金币（绿）")]
	[ProtoMember(6)]
	public int Gold_Green;
}

/// <summary>
/// Key widens ID without shifting, so every non-negative ID falls in GetItems(0) and GetItems of a
/// positive number returns nothing.
/// </summary>
public class PlayerLevelUpManager : TableManager<global::PlayerLevelUp, PlayerLevelUpManager>
{
	public override long Key(global::PlayerLevelUp item)
	{
		return (long)item.ID;
	}
}
