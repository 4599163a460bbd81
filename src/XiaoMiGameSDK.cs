/*
 * Exposes static wrappers that invoke methods by name on the current Android activity, obtained
 * from UnityPlayer.currentActivity. Void commands go through callSdkApi, which passes the
 * wrapper's arguments as a params array. Queries repeat the same lookup and call the named method
 * with a typed int or bool return. Each call creates and disposes its own Java class and activity
 * references, so no state is kept between calls.
 */
using UnityEngine;

public class XiaoMiGameSDK : MonoBehaviour
{
	private const string unityplayer_str = "com.unity3d.player.UnityPlayer";
	/// <summary>
	/// Platform 1 calls XiaoMiShowAds with only the type; any other platform value is forwarded
	/// with the type to CommonDisplayAds, so showAds(3, 2) calls CommonDisplayAds(3, 2).
	/// </summary>
	public static void showAds(int platform, int type)
	{
		if (platform == 1)
		{
			callSdkApi("XiaoMiShowAds", type);
		}
		else
		{
			callSdkApi("CommonDisplayAds", platform, type);
		}
		
	}
	
	public static void login()
	{
		callSdkApi("XiaoMiLogin");
	}
	
	public static void switchAccount()
	{
		callSdkApi("XiaoMiSwitchAccount");
	}
	
	public static void exitSDK()
	{
		callSdkApi("XiaoMiexitSDK");
	}
	
	/// <summary>
	/// nt_delay is a C# long, so it reaches Java as a long; the Java method's parameters must match
	/// the order name, content, key, delay.
	/// </summary>
	public static void displayNt( string nt_name, string nt_content,string nt_key,long nt_delay)
	{
		callSdkApi("ShowNotification", nt_name, nt_content, nt_key, nt_delay);
	}
	/// <summary>
	/// Returns whatever int the activity's XiaoMi_getPlatForm reports; a failure on the Java side
	/// surfaces here as an exception, not as a default value.
	/// </summary>
	public static int XiaoMi_getPlatForm()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<int>("XiaoMi_getPlatForm"); 
			}
		}
	}
	
	public static bool XiaoMi_isViedoAdPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("XiaoMi_isViedoAdPlay");
				
			}
		}
	}

	public static void XiaoMiShowGoogleRank()
	{
		callSdkApi("XiaoMiShowGoogleRank");
	}

	public static void XiaoMiUploadScoreToGoogleRank(int score)
	{
		callSdkApi("XiaoMiUploadScoreToGoogleRank", score);
	}

	public static bool XiaoMi_isInterstitialAdPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("XiaoMi_isInterstitialAdPlay");
				
			}
		}
	}
	public static bool UnityAdCanPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("UnityAdCanPlay");
			}
		}
	}
	public static bool RequestChartBoostViedoCanPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("RequestChartBoostViedoCanPlay");
			}
		}
	}
	public static bool VungleCanViedoPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("VungleCanViedoPlay");
			}
		}
	}
	public static bool AcolconyCanViedoPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("AcolconyCanViedoPlay");
			}
		}
	}
	public static bool AdmobCanPlay()
	{		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return jo.Call<bool>("AdmobCanPlay");
			}
		}
	}
	
	public static void AdmobRequest(int admob_type)
	{
		callSdkApi("AdmobRequest",admob_type);
	}
	
	public static void UmengLevel(string level_name,bool StartOrFinish)
	{
		callSdkApi("UmengLevel", level_name, StartOrFinish);
	}
	public static void UmengPay(double money, double coin, int source )
	{
		callSdkApi("UmengPay", money, coin, source);
	}
	public static void UmengWatchAds(string itemId, int number, double price)
	{
		callSdkApi("UmengWatchAds", itemId, number, price);
	}
	public static void paySDK(string productId)
	{
		callSdkApi("XiaoMipaySDK", productId);
	} 

	
	/// <summary>
	/// Every command funnels through here: AndroidJavaObject.Call unpacks args into a Java call of
	/// the method named apiName, so a misspelled name, a missing method or mismatched argument
	/// types fail at run time, not compile time.
	/// </summary>
	private static void callSdkApi(string apiName, params object[] args)
	{
		print("Unity3D " + apiName + " calling...");
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// The using blocks release both Java references after each call; nothing is cached, so
			// every call repeats the class and activity lookup.
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call(apiName, args);
			}
		}
	}
	
}
