/*
 * Holds the chest random table, where each row pairs an ID with an int array of random factors;
 * the manager looks rows up by ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//宝箱随机表
[ProtoContract]
public class ChestRandom
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("随机因子")]
	[ProtoMember(2)]
	public int[] Random;
	public ChestRandom()
	{
	}

}
public class ChestRandomManager : TableManager<ChestRandom,ChestRandomManager>
{
	public ChestRandomManager () {}
	/// <summary>
	/// ID widens to long, so each distinct ID gives a distinct key.
	/// </summary>
	public override long Key(ChestRandom item){return item.ID;}

}
