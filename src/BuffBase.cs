/*
 * Defines the buff table's serializable row type and a manager that looks rows up by ID. Each
 * public field has a protobuf field number, which ProtoBuf uses to write and read the row, and a
 * Description label. The manager's Key turns a row into the long it is found by.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


/// <summary>
/// Field numbers 1 to 15 identify each value in the protobuf stream, so renumbering a member breaks
/// reading of data written with the old numbers.
/// </summary>
[ProtoContract]
public class BuffBase
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("技能ID")]
	[ProtoMember(2)]
	public uint SkillID;
	[Description("类型")]
	[ProtoMember(3)]
	public int Type;
	[Description("数值")]
	[ProtoMember(4)]
	public double Value;
	[Description("几率")]
	[ProtoMember(5)]
	public double Percent;
	[Description("计时间隔")]
	[ProtoMember(6)]
	public int Time;
	[Description("属性效果")]
	[ProtoMember(7)]
	public string AttribEffect;
	[Description("间隔(毫秒)")]
	[ProtoMember(8)]
	public int Delta;
	[Description("倍数")]
	[ProtoMember(9)]
	public int Multipy;
	[Description("增加值")]
	[ProtoMember(10)]
	public int Add;
	[Description("开始特效")]
	[ProtoMember(11)]
	public string Effect;
	[Description("持续特效")]
	[ProtoMember(12)]
	public string KeepEffect;
	[Description("结束特效")]
	[ProtoMember(13)]
	public string EndEffect;
	[Description("音效")]
	[ProtoMember(14)]
	public string Sound;
	[Description("描述")]
	[ProtoMember(15)]
	public string Desc;
	/// <summary>
	/// The parameterless constructor lets the serializer create a row before it fills the fields.
	/// </summary>
	public BuffBase()
	{
	}

}
public class BuffBaseManager : TableManager<BuffBase,BuffBaseManager>
{
	public BuffBaseManager () {}
	/// <summary>
	/// The int ID widens to long without loss, so each ID gives its own key.
	/// </summary>
	public override long Key(BuffBase item){return item.ID;}

}
