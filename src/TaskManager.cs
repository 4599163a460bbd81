/*
 * Protobuf row for a task with a reward ID, name, goal type and target count; TaskManager loads
 * the table for this Task type and keys rows by Id.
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

[ProtoContract()]
public class Task
{
	/// <summary>
	/// 关卡id
	/// </summary>
	
	[DescriptionAttribute("关卡id")]
	[ProtoMember(1)]
	public int Id;
	/// <summary>
	/// 奖励Id
	/// </summary>
	
	[DescriptionAttribute("奖励Id")]
	[ProtoMember(2)]
	public int RewardId;
	/// <summary>
	/// 任务名
	/// </summary>
	
	[DescriptionAttribute("任务名")]
	[ProtoMember(3)]
	public string Name;
	/// <summary>
	/// 任务目标
	/// </summary>
	
	[DescriptionAttribute("任务目标")]
	[ProtoMember(4)]
	public int Type;
	/// <summary>
	/// 目标数量
	/// </summary>
	
	[DescriptionAttribute("目标数量")]
	[ProtoMember(5)]
	public int Target;
}

/// <summary>
/// The global:: prefix names the Task declared here, and the table asset is found by that type's
/// name, Task.
/// </summary>
public class TaskManager : TableManager<global::Task, TaskManager>
{
	public override long Key(global::Task item)
	{
		return (long)item.Id;
	}
}
