/*
 * Describes the table of tips shown on the loading screen, where each row pairs a tip Id with its
 * text; the manager keys rows by that Id.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//loading界面显示表
[ProtoContract]
public class Loading
{
	[Description("提示Id")]
	[ProtoMember(1)]
	public int Id;
	[Description("描述")]
	[ProtoMember(2)]
	public string Dec;
	public Loading()
	{
	}

}
public class LoadingManager : TableManager<Loading,LoadingManager>
{
	public LoadingManager () {}
	/// <summary>
	/// The key field is spelled Id here, not ID as in the other tables.
	/// </summary>
	public override long Key(Loading item){return item.Id;}

}
