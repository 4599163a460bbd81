/*
 * Describes monster attributes per level, with a manager whose key combines ID and Level, so one
 * monster ID can have a row for each level.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//怪物属性表
[ProtoContract]
public class MonsterAttrib
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("等级")]
	[ProtoMember(2)]
	public int Level;
	[Description("生命上限")]
	[ProtoMember(3)]
	public int HPMax;
	[Description("攻击力")]
	[ProtoMember(4)]
	public int AttackDamage;
	public MonsterAttrib()
	{
	}

}
public class MonsterAttribManager : TableManager<MonsterAttrib,MonsterAttribManager>
{
	public MonsterAttribManager () {}
	/// <summary>
	/// ID fills the high 32 bits and Level the low bits. For example, ID 3 and Level 5 give 3 ×
	/// 4294967296 + 5 = 12884901893.
	/// </summary>
	public override long Key(MonsterAttrib item){return ((long)item.ID << 32) + item.Level;}
	/// <summary>
	/// Builds the same key as Key, so callers pass ID first and Level second.
	/// </summary>
	public MonsterAttrib GetItem(int key1, int key2) { return GetItem(((long)(key1) << 32) + key2); }

}
