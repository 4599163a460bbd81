/*
 * Describes the US recharge table, where each row gives a dollar price as a string, the diamonds
 * received, a first-purchase bonus and an icon, keyed by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//充值美国
[ProtoContract]
public class PayAmerica
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// The price is kept as text, so any arithmetic on it needs parsing first.
	/// </summary>
	[Description("花费美金")]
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
	public PayAmerica()
	{
	}

}
public class PayAmericaManager : TableManager<PayAmerica,PayAmericaManager>
{
	public PayAmericaManager () {}
	public override long Key(PayAmerica item){return item.ID;}

}
