/*
 * Describes the first-recharge table, whose rows pair an ID with a reward item number, and a
 * manager that keys each row by its ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//首冲表
[ProtoContract]
public class Firstcharge
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	/// <summary>
	/// Reward is a single int, so each row names one reward item.
	/// </summary>
	[Description("奖励道具")]
	[ProtoMember(2)]
	public int Reward;
	public Firstcharge()
	{
	}

}
public class FirstchargeManager : TableManager<Firstcharge,FirstchargeManager>
{
	public FirstchargeManager () {}
	public override long Key(Firstcharge item){return item.ID;}

}
