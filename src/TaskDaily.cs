/*
 * Protobuf row for a daily task with a goal type, target count, points earned and reward item,
 * loaded by TaskDailyManager and keyed by ID.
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
/// Tags 1 to 5 must stay aligned with the stored table data, or fields load into the wrong members
/// or not at all.
/// </summary>
[ProtoContract()]
public class TaskDaily
{
	/// <summary>
	/// 关卡id
	/// </summary>
	
	[DescriptionAttribute("关卡id")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 任务目标类型
	/// </summary>
	
	[DescriptionAttribute("任务目标类型")]
	[ProtoMember(2)]
	public int Type;
	/// <summary>
	/// 目标数量
	/// </summary>
	
	[DescriptionAttribute("目标数量")]
	[ProtoMember(3)]
	public int Target;
	/// <summary>
	/// 获得积分
	/// </summary>
	
	[DescriptionAttribute("获得积分")]
	[ProtoMember(4)]
	public int Score;
	/// <summary>
	/// 奖励道具
	/// </summary>
	
	[DescriptionAttribute("奖励道具")]
	[ProtoMember(5)]
	public int RewardItem;
}

/// <summary>
/// GetItem returns null for an unknown ID.
/// </summary>
public class TaskDailyManager : TableManager<global::TaskDaily, TaskDailyManager>
{
	public override long Key(global::TaskDaily item)
	{
		return (long)item.ID;
	}
}
