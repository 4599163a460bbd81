/*
 * Protobuf row for an achievement with a goal type, target count and diamond reward, loaded by
 * TaskAchieveManager and keyed by Id.
 */
using System;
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
/// Type and Target are stored as plain ints; nothing in this file interprets them.
/// </summary>
[ProtoContract()]
public class TaskAchieve
{
	/// <summary>
	/// 关卡id
	/// </summary>
	
	[DescriptionAttribute("关卡id")]
	[ProtoMember(1)]
	public int Id;
	/// <summary>
	/// 成就目标类型
	/// </summary>
	
	[DescriptionAttribute("成就目标类型")]
	[ProtoMember(2)]
	public int Type;
	/// <summary>
	/// 目标数量
	/// </summary>
	
	[DescriptionAttribute("目标数量")]
	[ProtoMember(3)]
	public int Target;
	/// <summary>
	/// 奖励钻石
	/// </summary>
	
	[DescriptionAttribute("奖励钻石")]
	[ProtoMember(4)]
	public int RewardDiamond;
}

/// <summary>
/// GetItem(Id) returns null when the Id is absent.
/// </summary>
public class TaskAchieveManager : TableManager<global::TaskAchieve, TaskAchieveManager>
{
	public override long Key(global::TaskAchieve item)
	{
		return (long)item.Id;
	}
}
