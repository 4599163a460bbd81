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
/// Row of the unit table holding a car's prefab, quality, score, type and Speed, Steer and HP
/// stats.
/// </summary>
[ProtoContract()]
public class UnitBase
{
	/// <summary>
	/// ID
	/// </summary>
	
	[DescriptionAttribute("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// 名称
	/// </summary>
	
	[DescriptionAttribute("名称")]
	[ProtoMember(2)]
	public string Name;
	/// <summary>
	/// 描述
	/// </summary>
	
	[DescriptionAttribute("描述")]
	[ProtoMember(3)]
	public string Desc;
	/// <summary>
	/// 品质
	/// </summary>
	
	[DescriptionAttribute("品质")]
	[ProtoMember(4)]
	public int Quality;
	/// <summary>
	/// 预置物
	/// </summary>
	
	[DescriptionAttribute("预置物")]
	[ProtoMember(5)]
	public string Prefab;
	/// <summary>
	/// 分数
	/// </summary>
	
	[DescriptionAttribute("分数")]
	[ProtoMember(6)]
	public int Fraction;
	/// <summary>
	/// 汽车类型
	/// </summary>
	
	[DescriptionAttribute("汽车类型")]
	[ProtoMember(7)]
	public int CarType;
	/// <summary>
	/// 速度
	/// </summary>
	
	[DescriptionAttribute("速度")]
	[ProtoMember(8)]
	public int Speed;
	/// <summary>
	/// 操控
	/// </summary>
	
	[DescriptionAttribute("操控")]
	[ProtoMember(9)]
	public int Steer;
	/// <summary>
	/// 生命
	/// </summary>
	
	[DescriptionAttribute("生命")]
	[ProtoMember(10)]
	public int HP;
}

/// <summary>
/// Lookup for UnitBase rows keyed by ID; an unknown ID yields null.
/// </summary>
public class UnitBaseManager : TableManager<global::UnitBase, UnitBaseManager>
{
	public override long Key(global::UnitBase item)
	{
		return (long)item.ID;
	}
}
