// Stand-in for the game's XiaoMi SDK Android activity (the Java side that XiaoMiGameSDK reaches through
// UnityPlayer.currentActivity): answers the calls, and calls back synchronously with JSON
// {"callbackType": ..., "code": n, "data": "..."} to OnXiaoMiGameSdkCallback on the active GameObject that
// holds XiaoMiCBMessage.
// Ads: none is ready until one is requested (AdmobRequest; ready from the next frame); a ready rewarded ad (CommonDisplayAds on
// platform 10), when shown, is used up and calls back "Ads" code 10. Billing answers "Pay" -18003 (failed)
// unless NextPaymentPaid was set, then once "Pay" 0 with the product id. Leaderboard, notifications,
// interstitials and analytics only log. Nothing else the game calls has an answer.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public static class AndroidActivity
{
    const int RewardedPlatform = 10;
    const int CodeAdRewarded = 10;
    const int CodePaid = 0;
    const int CodePayFailed = -18003;

    /// <summary>Test switch: the next XiaoMipaySDK call succeeds (then it turns off again).</summary>
    public static bool NextPaymentPaid;
    /// <summary>The score last given to XiaoMiUploadScoreToGoogleRank (null before any).</summary>
    public static int? LastUploadedScore;
    /// <summary>Ad types requested and not yet shown.</summary>
    public static readonly HashSet<int> ReadyAds = new HashSet<int>();
    /// <summary>Every call that reached the activity, as "Name(arg, arg)".</summary>
    public static readonly List<string> Calls = new List<string>();

    // EngineDriver.Reset clears this state too (so set NextPaymentPaid after EngineDriver.Start).
    static AndroidActivity() { EngineDriver.OnReset += Reset; }

    /// <summary>Back to the first-launch state.</summary>
    static void Reset()
    {
        NextPaymentPaid = false;
        LastUploadedScore = null;
        ReadyAds.Clear();
        Calls.Clear();
    }

    /// <summary>Entry from AndroidJavaObject.Call: runs the named method; the answer, if any, is returned.</summary>
    internal static object Invoke(string method, object[] args)
    {
        Calls.Add(method + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
        switch (method)
        {
            case "AdmobRequest":
                // The ad loads in the background: it is ready from the next frame on, as on a device.
                new GameObject("AdLoading").AddComponent<AdLoading>().Type = Convert.ToInt32(args[0]);
                return null;
            case "AdmobCanPlay":
                return ReadyAds.Count > 0;
            case "CommonDisplayAds":
                ShowAd(Convert.ToInt32(args[0]), Convert.ToInt32(args[1]));
                return null;
            case "XiaoMipaySDK":
                Pay(Convert.ToString(args[0]));
                return null;
            case "XiaoMiUploadScoreToGoogleRank":
                LastUploadedScore = Convert.ToInt32(args[0]);
                Debug.Log("Leaderboard: upload score " + LastUploadedScore);
                return null;
            case "XiaoMiShowGoogleRank":
                Debug.Log("Leaderboard: show");
                return null;
            case "ShowNotification":
                Debug.Log("Notification: " + string.Join(" | ", args));
                return null;
            default:
                // XiaoMiShowAds, login, exit, analytics (Umeng*): nothing to answer.
                Debug.Log("AndroidActivity: " + method);
                return null;
        }
    }

    sealed class AdLoading : MonoBehaviour
    {
        public int Type;
        void Awake() { DontDestroyOnLoad(gameObject); }
        void Update() { ReadyAds.Add(Type); Destroy(gameObject); }
    }

    static void ShowAd(int platform, int type)
    {
        if (platform != RewardedPlatform)
        {
            Debug.Log("Ads: interstitial shown (platform " + platform + ", type " + type + ")");
            return;
        }
        if (ReadyAds.Count == 0)
        {
            Debug.Log("Ads: no rewarded ad is ready");
            return;
        }
        ReadyAds.Remove(ReadyAds.First());
        Callback("Ads", CodeAdRewarded, "rewarded");
    }

    static void Pay(string productId)
    {
        if (NextPaymentPaid)
        {
            NextPaymentPaid = false;
            Callback("Pay", CodePaid, productId);
        }
        else
        {
            Callback("Pay", CodePayFailed, productId);
        }
    }

    static Type sReceiverType;

    /// <summary>Sends the JSON to the active object holding XiaoMiCBMessage, as the SDK's UnitySendMessage would.</summary>
    static void Callback(string callbackType, int code, string data)
    {
        string json = JsonConvert.SerializeObject(new Dictionary<string, object>
        {
            ["callbackType"] = callbackType, ["code"] = code, ["data"] = data,
        });
        sReceiverType ??= AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType("XiaoMiCBMessage", false)).FirstOrDefault(t => t != null);
        var receiver = sReceiverType == null ? null : Object.FindObjectOfType(sReceiverType) as Component;
        if (receiver == null)
        {
            Debug.LogWarning("AndroidActivity: no XiaoMiCBMessage for " + json);
            return;
        }
        receiver.gameObject.SendMessage("OnXiaoMiGameSdkCallback", json);
    }
}
