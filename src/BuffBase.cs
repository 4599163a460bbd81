using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


/// <summary>
/// ProtoMember numbers are the wire tags. Renumbering a field makes table data that was already
/// serialized unreadable.
/// </summary>
[ProtoContract]
public class BuffBase
{
	[Description("ID")]
	[ProtoMember(1)]
	public uint ID;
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
	public double Time;
	public BuffBase()
	{
	}

}
public class BuffBaseManager : TableManager<BuffBase,BuffBaseManager>
{
	public BuffBaseManager () {}
	/// <summary>
	/// The uint ID widens to long without loss, so each uint value gives its own key.
	/// </summary>
	public override long Key(BuffBase item){return item.ID;}

}
