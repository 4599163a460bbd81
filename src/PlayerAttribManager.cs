/*
 * Describes base player attributes for each class ID, namely maximum HP, attack and an attached
 * skill number, with a manager keyed by class ID.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//主角属性表
[ProtoContract]
public class PlayerAttrib
{
	[Description("职业ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("生命")]
	[ProtoMember(2)]
	public int HPMax;
	[Description("攻击")]
	[ProtoMember(3)]
	public int AttackDamage;
	/// <summary>
	/// Skill is a single int, so each class carries at most one attached skill in this table.
	/// </summary>
	[Description("附带技能")]
	[ProtoMember(4)]
	public int Skill;
	public PlayerAttrib()
	{
	}

}
public class PlayerAttribManager : TableManager<PlayerAttrib,PlayerAttribManager>
{
	public PlayerAttribManager () {}
	public override long Key(PlayerAttrib item){return item.ID;}

}
