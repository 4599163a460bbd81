/*
 * Protobuf row mapping a sign-in day number to a reward value, loaded by SignManager and looked up
 * by that day.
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
public class Sign
{
	/// <summary>
	/// 签到天数
	/// </summary>
	
	[DescriptionAttribute("签到天数")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 奖励
	/// </summary>
	
	[DescriptionAttribute("奖励")]
	[ProtoMember(2)]
	public int Reward;
}

/// <summary>
/// An unknown day gives null from GetItem, and a repeated day keeps only its later row.
/// </summary>
public class SignManager : TableManager<global::Sign, SignManager>
{
	public override long Key(global::Sign item)
	{
		return (long)item.ID;
	}
}
