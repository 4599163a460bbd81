/*
 * Protobuf row giving the activity points needed and the reward item for an entry, loaded by
 * TaskActiveManager and keyed by Id.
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
public class TaskActive
{
	/// <summary>
	/// 关卡id
	/// </summary>
	
	[DescriptionAttribute("关卡id")]
	[ProtoMember(1)]
	public int Id;
	/// <summary>
	/// 所需活跃度
	/// </summary>
	
	[DescriptionAttribute("所需活跃度")]
	[ProtoMember(2)]
	public int Active;
	/// <summary>
	/// 奖励道具
	/// </summary>
	
	[DescriptionAttribute("奖励道具")]
	[ProtoMember(3)]
	public int RewardItem;
}

/// <summary>
/// A repeated Id keeps only the later row; an absent one makes GetItem return null.
/// </summary>
public class TaskActiveManager : TableManager<global::TaskActive, TaskActiveManager>
{
	public override long Key(global::TaskActive item)
	{
		return (long)item.Id;
	}
}
