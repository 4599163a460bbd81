/*
 * Protobuf row giving, for each skill level, how many cards of the same kind an upgrade consumes;
 * SkillLevelUpManager keys it by level.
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
public class SkillLevelUp
{
	/// <summary>
	/// 技能等级
	/// </summary>
	
	[DescriptionAttribute("技能等级")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 消耗同类卡片数量
	/// </summary>
	
	[DescriptionAttribute("消耗同类卡片数量")]
	[ProtoMember(2)]
	public int Num;
}

/// <summary>
/// Level is the key, so GetItem(level) returns null for a level missing from the table.
/// </summary>
public class SkillLevelUpManager : TableManager<global::SkillLevelUp, SkillLevelUpManager>
{
	public override long Key(global::SkillLevelUp item)
	{
		return (long)item.ID;
	}
}
