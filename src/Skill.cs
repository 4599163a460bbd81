/*
 * Protobuf row for a skill holding its name, the ID of its buff and its icon name, loaded by
 * SkillManager and keyed by ID.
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
public class Skill
{
	/// <summary>
	/// ID
	/// </summary>
	
	[DescriptionAttribute("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 技能名称
	/// </summary>
	
	[DescriptionAttribute("技能名称")]
	[ProtoMember(2)]
	public string Name;
	/// <summary>
	/// BuffID
	/// </summary>
	
	[DescriptionAttribute("BuffID")]
	[ProtoMember(3)]
	public int BuffID;
	/// <summary>
	/// 图标
	/// </summary>
	
	[DescriptionAttribute("图标")]
	[ProtoMember(4)]
	public string Icon;
}

/// <summary>
/// GetItem(ID) gives the row or null; BuffID is stored as-is and is not checked against any buff
/// table here.
/// </summary>
public class SkillManager : TableManager<global::Skill, SkillManager>
{
	public override long Key(global::Skill item)
	{
		return (long)item.ID;
	}
}
