/*
 * Parses JSON callback messages carrying callbackType, code and data fields, and routes each one
 * by its callbackType to a handler. Login and exit results are only logged. Payment results either
 * open a message dialog or tell an open shop window that the purchase finished. An ad result with
 * code 10 notifies the first open window from a fixed list, but only if the player data manager
 * accepts the request. Init, account-switch and user-center callbacks fall through without action,
 * as do unknown types.
 */
using UnityEngine;
using LitJson;

public class XiaoMiCBMessage : MonoBehaviour
{
	public void OnXiaoMiGameSdkCallback(string jsonstr)
	{
		Debug.LogError ("XiaoMiCBMessage========================================");
		print("OnXiaoMiGameSdkCallback - message: jsonstr=" + jsonstr);
		
		JsonData jsondata = JsonMapper.ToObject(jsonstr);
		// The casts throw unless callbackType is a JSON string and code is a JSON integer.
		string callbackType = (string)jsondata["callbackType"];
		int code = (int)jsondata["code"];
		// data is cast to string only in the cases that use it, so it must be a JSON string for
		// login, pay, exit and ad callbacks.
		JsonData data = jsondata["data"];
		
		switch (callbackType) 
		{
		case XiaoMiConstants.CALLBACKTYPE_InitSDK:
			break;
			
		case XiaoMiConstants.CALLBACKTYPE_Login:
			OnLoginResult(code, (string)data);
			break;
			
		case XiaoMiConstants.CALLBACKTYPE_SwitchAccount:
			
			break;
			
		case XiaoMiConstants.CALLBACKTYPE_UserCenter:
			
			break;
			
		case XiaoMiConstants.CALLBACKTYPE_Pay:
			OnPayCallback(code, (string)data);
			break;
			
		case XiaoMiConstants.CALLBACKTYPE_ExitSDK:
			OnExitSDK(code, (string)data);
			break;

			case XiaoMiConstants.CALLBACKTYPE_Ads:
			OnShowAds ( code, (string)data);
			break;
		}
	}

	private void OnInitResult(int code, string msg)
	{
		if (code == 0)
		{
			print("init succeeded");
		}
		else
		{
			print(string.Format("Failed initing UC game sdk, code={0}, msg={1}", code, msg));
		}
	}

	private void OnLoginResult(int code, string msg)
	{
		print(string.Format("XiaoMiCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
		Debug.LogError ("OnLoginResult----------------------------code =" + code + "msg==" + msg);
		if (code == 0)
		{
			
		}
		else
		{
			Debug.LogError ("login fail------------");
		}
	}
	
	private void OnExitSDK(int code, string msg)
	{
		print(string.Format("XiaoMicallbackMessage - OnExitSDK: code={0}, msg={1}", code, msg));
	}

	private void OnPayCallback(int code, string msg)
	{
		Debug.LogError ("OnPayCallback----------------------------code =" + code + "msg==" + msg);
		// Each listed nonzero code opens an OK dialog, except -18005, which does nothing like any
		// unlisted code; -18004 and -12 share one message.
		switch (code)
		{
		case -18006:
			Window<MessageWnd>.Open().SetMessage("提示", "支付进行中", EMessageStyle.OK);
			break;

		case -18005:
			break; 

		case -18004:
		case -12:
			Window<MessageWnd>.Open().SetMessage("提示", "支付取消", EMessageStyle.OK);
			break;

		case -18003:
			Window<MessageWnd>.Open().SetMessage("提示", "支付失败", EMessageStyle.OK);
			break;

		case -102:
			Window<MessageWnd>.Open().SetMessage("提示", "尚未登录", EMessageStyle.OK);
			break;

		case 0:
			// Purchase completion is delivered only while the shop window is open; otherwise a
			// successful payment has no effect here.
			if (Window<ShopWnd>.Exist)
			{
				Window<ShopWnd>.Instance.BindBuyDone();
			}
			break;

		default:
			break;
		}


	}


	private void OnShowAds(int code, string msg)
	{
		print(string.Format("XiaoMiCallbackMessage - OnShowAds: code={0}, msg={1}", code, msg));
		Debug.LogError ("OnShowAds----------------------------code =" + code + "msg==" + msg);

		if (code == 10)  { 
			// The window checks run only when RequestMovie returns true, and in the order written,
			// so only the first open window gets BindMovieDone; for example, with both the revive
			// and fight-lose windows open, only the revive window is notified.
			if ( PlayerDataManager.Instance.RequestMovie() )
			{
				if (Window<SceneReviveWnd>.Exist)
				{
					Window<SceneReviveWnd>.Instance.BindMovieDone();
				}
				else if (Window<FirstChargeWnd>.Exist)
				{
					Window<FirstChargeWnd>.Instance.BindMovieDone();
				}
				else if (Window<SceneBuyItemWnd>.Exist)
				{
					Window<SceneBuyItemWnd>.Instance.BindMovieDone();
				}
				else if (Window<QuestDoubleWnd>.Exist)
				{
					Window<QuestDoubleWnd>.Instance.BindMovieDone();
				}
				else if (Window<FightLoseWnd>.Exist)
				{
					Window<FightLoseWnd>.Instance.BindMovieDone();
				}
			}
		}
		else if (code == 11)
		{
			
		}
	}
	
}
