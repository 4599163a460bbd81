/*
 * Runs one pooled, timed status effect on the unit owned by a BuffManager. Reset loads a BuffBase
 * record, OnStart plays the start and keep effects and applies the attribute change, Update counts
 * down and re-applies Delta buffs at intervals, and OnDestroy plays the end effect, despawns the
 * stored effects, undoes Keep changes and returns the object to BuffPoolManager. Reset must run
 * before the other methods, since they read the fields it sets.
 */
using System;
using UnityEngine;

/// <summary>
/// Buff
/// </summary>
public class Buff {
    /// <summary>
    /// Buff管理器
    /// </summary>
    private BuffManager mBuffManager;
    /// <summary>
    /// Buff数据
    /// </summary>
    private BuffBase mBuffBase;
    /// <summary>
    /// Buff类型
    /// </summary>
    private EBuffType mBuffType;
    /// <summary>
    /// 检查时间
    /// </summary>
    private float mCheckTime;
    /// <summary>
    /// 剩余时间
    /// </summary>
    private float mLeftTime;
    /// <summary>
    /// 间隔时间
    /// </summary>
    private float mDeltaTime;
    /// <summary>
    /// 倍数
    /// </summary>
    private int mMultipy;
    /// <summary>
    /// 增加值
    /// </summary>
    private int mAdded;
    /// <summary>
    /// 开始特效
    /// </summary>
    private Transform mStartEffect;
    /// <summary>
    /// 持续特效
    /// </summary>
    private Transform mKeepEffect;
    /// <summary>
    /// 属性
    /// </summary>
    private EPA mAttrib = EPA.MAX;
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get { return mBuffBase.ID; } }
    /// <summary>
    /// Buff数据
    /// </summary>
    public BuffBase BuffBase { get { return mBuffBase; } }
    /// <summary>
    /// 重置
    /// </summary>
    public void Reset(BuffManager buffManager, BuffBase buffBase)
    {
        mBuffManager = buffManager;
        mBuffBase = buffBase;
        mBuffType = (EBuffType)buffBase.Type;
        // The object comes back from the pool, so mAttrib is set back to MAX, which makes Apply
        // return without changing anything.
        mAttrib = EPA.MAX;
        if (!string.IsNullOrEmpty(buffBase.AttribEffect))
        {
            // Enum.Parse is case-sensitive and throws if AttribEffect is not the name of an EPA
            // member.
            mAttrib = (EPA)Enum.Parse(typeof(EPA), buffBase.AttribEffect);
        }
        // Time and Delta are in milliseconds: Time 5000 gives 5 seconds.
        mLeftTime = buffBase.Time * 0.001f;
        mDeltaTime = buffBase.Delta * 0.001f;
        mCheckTime = 0f;
        // Unlike the check above, this tests only for null: an empty AttribEffect leaves mAttrib
        // at MAX but still copies Multipy and Add.
        if (buffBase.AttribEffect != null)
        {
            mMultipy = mBuffBase.Multipy;
            mAdded = mBuffBase.Add;
        }
        else
        {
            mMultipy = 0;
            mAdded = 0;
        }
    }
    /// <summary>
    /// 开始
    /// </summary>
    public bool OnStart()
    {
        // The start effect stands free in the world, while the keep effect is parented to the
        // owner and moves with it.
        PlayEffect(mBuffBase.Effect, EEffectBindMode.NONE, EBuffType.Once);
        PlayEffect(mBuffBase.KeepEffect, EEffectBindMode.PARENT, EBuffType.Keep);

        // The sound plays only for the local player's unit.
        if (mBuffManager.Owner.UnitType == EUnitType.LOCAL_PLAYER && !string.IsNullOrEmpty(mBuffBase.Sound))
        {
            Singleton<SoundManager>.Instance.PlaySound(mBuffBase.Sound);
        }

        // Delta buffs are not applied here: mCheckTime starts at 0, so their first application
        // happens on the first Update.
        if (mBuffType != EBuffType.Delta)
        {
            Apply(false);
        }

        // Returns true for Keep and Delta buffs, which still have a duration to run through
        // Update.
        return mBuffType != EBuffType.Once;
    }
    /// <summary>
    /// 更新
    /// </summary>
    public bool Update(float deltaTime)
    {
        if (mBuffType == EBuffType.Delta)
        {
            // The interval is added rather than assigned, so overshoot carries over. With Delta
            // 0.5 s and frames of 0.2 s, mCheckTime goes 0 (apply) → 0.3 → 0.1 → -0.1 → 0.2
            // (apply). With Delta 0 it applies on every frame.
            if (mCheckTime <= 0f)
            {
                mCheckTime += mDeltaTime;
                Apply(false);
            }
            mCheckTime -= deltaTime;
        }

        mLeftTime -= deltaTime;
        // Returns false once the time runs out; a Time of 0 ends the buff on its first Update.
        return mLeftTime > 0f;
    }
    /// <summary>
    /// 应用属性
    /// </summary>
    private void Apply(bool end)
    {
        if (mAttrib == EPA.MAX)
        {
            return;
        }

        // When ending, the values are negated so that Apply(true) cancels an earlier Apply(false)
        // for the additive attributes.
        int multipy = end ? -mMultipy : mMultipy;
        int added = end ? -mAdded : mAdded;

        if (mAttrib == EPA.GOLD)
        {
            mBuffManager.Owner.GoldMultipy += multipy;
        }
        else if (mAttrib == EPA.GOD)
        {
            // GOD sets a flag instead of a counter: true on start, false on end.
            mBuffManager.Owner.God = !end;
        }
        else if (mAttrib == EPA.DEAD)
        {
            // DEAD passes the record's Add value directly and ignores the end sign.
            mBuffManager.Owner.AddFace(mBuffBase.Add);
        }
        else
        {
            // The remaining attributes go to BuffManager.Apply with the signed multiplier and
            // added value.
            mBuffManager.Apply(mAttrib, multipy, added);
        }
    }
    /// <summary>
    /// 播放特效
    /// </summary>
    private void PlayEffect(string effectName, EEffectBindMode type, EBuffType buffType)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }

        Vector3 position = mBuffManager.Owner.Transform.position;
        Quaternion rotation = mBuffManager.Owner.Transform.rotation;
        Transform effect;
        if (type == EEffectBindMode.PARENT)
        {
            effect = PoolPrefabHelper.SpawnPrefab(effectName, position, rotation, mBuffManager.Owner.Transform);
        }
        else
        {
            effect = PoolPrefabHelper.SpawnPrefab(effectName, position, rotation);
        }

        // Only Once and Keep effects are stored. Effects played under Delta, such as the end
        // effect, are not kept, so this class never despawns them.
        if (effect != null)
        {
            switch (buffType)
            {
                case EBuffType.Once:
                    mStartEffect = effect;
                    break;
                case EBuffType.Keep:
                    mKeepEffect = effect;
                    break;
            }
        }
    }
    /// <summary>
    /// 销毁
    /// </summary>
    public void OnDestroy()
    {
        // Buffs whose type is the enum's default value skip the effects and the reversal, but they
        // are still recycled below.
        if (mBuffType != default(EBuffType))
        {
            PlayEffect(mBuffBase.EndEffect, EEffectBindMode.NONE, EBuffType.Delta);

            // Unity's object test is false for a destroyed Transform as well as for null.
            if (mStartEffect)
            {
                PoolPrefabHelper.DespawnPrefab(mStartEffect);
            }
            mStartEffect = null;

            if (mKeepEffect)
            {
                PoolPrefabHelper.DespawnPrefab(mKeepEffect);
            }
            mKeepEffect = null;

            // Only Keep changes are reversed, so changes from Once and Delta buffs stay.
            if (mBuffType == EBuffType.Keep)
            {
                Apply(true);
            }
        }

        // After recycling, the next user must call Reset before reusing the instance.
        Singleton<BuffPoolManager>.Instance.Recycle(this);
    }
}
