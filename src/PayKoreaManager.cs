/*
 * Describes the Korea recharge table, where each row gives a price string, the diamonds received,
 * a first-purchase bonus and an icon, keyed by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//充值韩国
[ProtoContract]
public class PayKorea
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// The price field is a string named Dollar, the same name the US table uses.
	/// </summary>
	[Description("花费韩国美元")]
	[ProtoMember(2)]
	public string Dollar;
	[Description("获得钻石")]
	[ProtoMember(3)]
	public int Gem;
	[Description("首次购买返还")]
	[ProtoMember(4)]
	public int Reward;
	[Description("图标")]
	[ProtoMember(5)]
	public string Icon;
	public PayKorea()
	{
	}

}
public class PayKoreaManager : TableManager<PayKorea,PayKoreaManager>
{
	public PayKoreaManager () {}
	public override long Key(PayKorea item){return item.ID;}

}
