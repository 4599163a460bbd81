using System.Collections.Generic;

/// <summary>
/// Buff管理器
/// </summary>
public class BuffPoolManager : Singleton<BuffPoolManager> {
    /// <summary>
    /// 池数量
    /// </summary>
    private int mPoolNum;
    /// <summary>
    /// 池子
    /// </summary>
    private List<Buff> mPoolList = new List<Buff>();
    /// <summary>
    /// 生成
    /// </summary>
    public Buff Spawn()
    {
        if (mPoolNum > 0)
        {
            // mPoolNum counts the usable entries at the front of the list. Slots at or above it
            // are stale.
            return mPoolList[--mPoolNum];
        }

        return new Buff();
    }
    /// <summary>
    /// 回收
    /// </summary>
    public void Recycle(Buff buff)
    {
        // The list is padded with nulls so that index mPoolNum exists before it is written.
        while (mPoolList.Count <= mPoolNum) { mPoolList.Add(null); }

        mPoolList[mPoolNum++] = buff;
    }
    /// <summary>
    /// 销毁
    /// </summary>
    public void Clear()
    {
        mPoolNum = 0;
        mPoolList.Clear();
    }
}
