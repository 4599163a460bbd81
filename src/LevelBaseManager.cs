/*
 * Describes the building maximum level table, where each row is keyed by Level and holds one int
 * for each vehicle kind: police car, armored car, heavy armored car, tank and aircraft.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//建筑最高等级表
[ProtoContract]
public class LevelBase
{
	[Description("等级")]
	[ProtoMember(1)]
	public int Level;
	[Description("警车")]
	[ProtoMember(2)]
	public int PoliceCar;
	[Description("装甲车")]
	[ProtoMember(3)]
	public int ArmoredCar;
	[Description("重型装甲车")]
	[ProtoMember(4)]
	public int HeavyArmoredCar;
	[Description("坦克")]
	[ProtoMember(5)]
	public int Tank;
	[Description("飞机")]
	[ProtoMember(6)]
	public int Fly;
	public LevelBase()
	{
	}

}
public class LevelBaseManager : TableManager<LevelBase,LevelBaseManager>
{
	public LevelBaseManager () {}
	/// <summary>
	/// The key comes from Level, so a lookup takes a level number, not an ID.
	/// </summary>
	public override long Key(LevelBase item){return item.Level;}

}
