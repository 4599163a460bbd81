/*
 * Protobuf row for a skill type with an ID, a description and a parameter string, loaded by
 * SkillTypeManager and keyed by Id.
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
/// Para is kept as raw text; nothing in this type parses it.
/// </summary>
[ProtoContract()]
public class SkillType
{
	/// <summary>
	/// 类型id
	/// </summary>
	
	[DescriptionAttribute("类型id")]
	[ProtoMember(1)]
	public int Id;
	/// <summary>
	/// 描述
	/// </summary>
	
	[DescriptionAttribute("描述")]
	[ProtoMember(2)]
	public string Dec;
	/// <summary>
	/// 调用参数
	/// </summary>
	
	[DescriptionAttribute("调用参数")]
	[ProtoMember(3)]
	public string Para;
}

public class SkillTypeManager : TableManager<global::SkillType, SkillTypeManager>
{
	public override long Key(global::SkillType item)
	{
		return (long)item.Id;
	}
}
