/*
 * Describes the Japan recharge table, where each row gives a yen price as a string, the diamonds
 * received, a first-purchase bonus and an icon, keyed by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//充值日本
[ProtoContract]
public class PayJapan
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// JPY is text, not a number, so its formatting stays as the table gives it.
	/// </summary>
	[Description("花费日元")]
	[ProtoMember(2)]
	public string JPY;
	[Description("获得钻石")]
	[ProtoMember(3)]
	public int Gem;
	[Description("首次购买返还")]
	[ProtoMember(4)]
	public int Reward;
	[Description("图标")]
	[ProtoMember(5)]
	public string Icon;
	public PayJapan()
	{
	}

}
public class PayJapanManager : TableManager<PayJapan,PayJapanManager>
{
	public PayJapanManager () {}
	public override long Key(PayJapan item){return item.ID;}

}
