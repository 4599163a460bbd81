/*
 * Describes the new player guide table, where each row is one step of a guide, identified by ID
 * and Step. A row holds the step's text, the window and control it points at, its trigger
 * conditions and its completion settings. The manager combines ID and Step into one long key, and
 * the two-int GetItem builds that same key, so a step is looked up as guide ID plus step number.
 */
using UnityEngine;
using ProtoBuf;
using SimpleSQL;
using ProtoBuf.Meta;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.ComponentModel;


//新手引导表
[ProtoContract]
public class NewGuideBase
{
	[Description("ID")]
	[ProtoMember(1)]
	public int ID;
	[Description("步骤")]
	[ProtoMember(2)]
	public int Step;
	[Description("名称")]
	[ProtoMember(3)]
	public string Name;
	[Description("引导文字")]
	[ProtoMember(4)]
	public string Text;
	[Description("前置引导")]
	[ProtoMember(5)]
	public int PreGuide;
	[Description("触发任务")]
	[ProtoMember(6)]
	public int Quest;
	[Description("触发物品")]
	[ProtoMember(7)]
	public int[] Item;
	/// <summary>
	/// ItemCount is a repeated field separate from Item, and each is serialized on its own.
	/// </summary>
	[Description("触发物品个数")]
	[ProtoMember(8)]
	public int[] ItemCount;
	[Description("触发窗口")]
	[ProtoMember(9)]
	public string Window;
	[Description("触发控件")]
	[ProtoMember(10)]
	public string Control;
	[Description("隐藏背景")]
	[ProtoMember(11)]
	public int HideBG;
	[Description("引导完成")]
	[ProtoMember(12)]
	public int Finished;
	[Description("不能跳过")]
	[ProtoMember(13)]
	public int NoSkip;
	[Description("箭头朝向")]
	[ProtoMember(14)]
	public int Arrow;
	[Description("延迟")]
	[ProtoMember(15)]
	public int Delay;
	[Description("完成方式")]
	[ProtoMember(16)]
	public int DoneType;
	[Description("接受操作")]
	[ProtoMember(17)]
	public string Operation;
	[Description("音效")]
	[ProtoMember(18)]
	public string Audio;
	[Description("暂停")]
	[ProtoMember(19)]
	public int Pause;
	[Description("保留时间")]
	[ProtoMember(20)]
	public int KeepTime;
	[Description("不移箭头")]
	[ProtoMember(21)]
	public int NoMove;
	[Description("发送消息")]
	[ProtoMember(22)]
	public string SendMessage;
	[Description("控件激活时触发")]
	[ProtoMember(23)]
	public int ControlActive;
	[Description("取消窗口")]
	[ProtoMember(24)]
	public string[] CancelWindows;
	public NewGuideBase()
	{
	}

}
public class NewGuideBaseManager : TableManager<NewGuideBase,NewGuideBaseManager>
{
	public NewGuideBaseManager () {}
	/// <summary>
	/// Step goes in the low 32 bits and ID in the high bits. For example, guide 2, step 7 gives 2 ×
	/// 4294967296 + 7 = 8589934599. For non-negative Step, distinct pairs never give the same key.
	/// </summary>
	public override long Key(NewGuideBase item){return ((long)item.ID << 32) + item.Step;}
	/// <summary>
	/// The arguments are guide ID first and step second; swapping them builds a different key.
	/// </summary>
	public NewGuideBase GetItem(int key1, int key2) { return GetItem(((long)(key1) << 32) + key2); }

}
