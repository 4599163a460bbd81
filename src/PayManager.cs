/*
 * Describes the RMB recharge table, which has a language field the regional pay tables lack, set
 * before the price, and keys rows by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//充值RMB
[ProtoContract]
public class Pay
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// Putting Languange at member 2 shifts the later protobuf numbers by one compared with the
	/// regional pay tables, so their serialized layouts do not match.
	/// </summary>
	[Description("语言")]
	[ProtoMember(2)]
	public string Languange;
	[Description("花费RMB")]
	[ProtoMember(3)]
	public string RMB;
	[Description("获得钻石")]
	[ProtoMember(4)]
	public int Gem;
	[Description("首次购买返还")]
	[ProtoMember(5)]
	public int Reward;
	[Description("图标")]
	[ProtoMember(6)]
	public string Icon;
	public Pay()
	{
	}

}
public class PayManager : TableManager<Pay,PayManager>
{
	public PayManager () {}
	public override long Key(Pay item){return item.ID;}

}
