/*
 * Describes the Taiwan recharge table, where each row gives a price string, the diamonds received,
 * a first-purchase bonus and an icon, keyed by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//充值台湾
[ProtoContract]
public class PayTaiwan
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// NT holds the Taiwan dollar price as text.
	/// </summary>
	[Description("花费台币")]
	[ProtoMember(2)]
	public string NT;
	[Description("获得钻石")]
	[ProtoMember(3)]
	public int Gem;
	[Description("首次购买返还")]
	[ProtoMember(4)]
	public int Reward;
	[Description("图标")]
	[ProtoMember(5)]
	public string Icon;
	public PayTaiwan()
	{
	}

}
public class PayTaiwanManager : TableManager<PayTaiwan,PayTaiwanManager>
{
	public PayTaiwanManager () {}
	public override long Key(PayTaiwan item){return item.ID;}

}
