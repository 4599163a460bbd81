/*
 * Protobuf row linking a task ID to a description and a type number, loaded by TaskTypeManager and
 * keyed by ID.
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
public class TaskType
{
	/// <summary>
	/// 任务ID
	/// </summary>
	
	[DescriptionAttribute("任务ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 任务描述
	/// </summary>
	
	[DescriptionAttribute("任务描述")]
	[ProtoMember(2)]
	public string Desc;
	/// <summary>
	/// 任务类型
	/// </summary>
	
	[DescriptionAttribute("任务类型")]
	[ProtoMember(3)]
	public int Type;
}

/// <summary>
/// GetItem(ID) returns the row or null; a repeated ID keeps the later row.
/// </summary>
public class TaskTypeManager : TableManager<global::TaskType, TaskTypeManager>
{
	public override long Key(global::TaskType item)
	{
		return (long)item.ID;
	}
}
