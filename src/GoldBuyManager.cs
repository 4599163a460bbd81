/*
 * Describes the gold purchase table, where each row gives the diamond cost, the gold received and
 * an icon name; the manager keys rows by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//金币购买表
[ProtoContract]
public class GoldBuy
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// Cost and Gold are separate ints, so the exchange rate can differ from row to row.
	/// </summary>
	[Description("购买花费钻石")]
	[ProtoMember(2)]
	public int Cost;
	[Description("获得金币")]
	[ProtoMember(3)]
	public int Gold;
	[Description("图标")]
	[ProtoMember(4)]
	public string Icon;
	public GoldBuy()
	{
	}

}
public class GoldBuyManager : TableManager<GoldBuy,GoldBuyManager>
{
	public GoldBuyManager () {}
	public override long Key(GoldBuy item){return item.ID;}

}
