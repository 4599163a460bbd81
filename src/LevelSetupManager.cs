/*
 * Describes the stage info table, which gives each numbered stage a dungeon type, a scene name and
 * a display name, with a manager keyed by stage number.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//关卡信息表
[ProtoContract]
public class LevelSetup
{
	[Description("关卡编号")]
	[ProtoMember(1)]
	public int ID;
	[Description("副本类型")]
	[ProtoMember(2)]
	public int Type;
	/// <summary>
	/// Scene is stored as a name string, not as an index.
	/// </summary>
	[Description("场景")]
	[ProtoMember(3)]
	public string Scene;
	[Description("关卡名称")]
	[ProtoMember(4)]
	public string Name;
	public LevelSetup()
	{
	}

}
public class LevelSetupManager : TableManager<LevelSetup,LevelSetupManager>
{
	public LevelSetupManager () {}
	/// <summary>
	/// ID here is the stage number.
	/// </summary>
	public override long Key(LevelSetup item){return item.ID;}

}
