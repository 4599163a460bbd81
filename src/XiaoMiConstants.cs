/// <summary>
/// Names the callbackType values the callback JSON may carry; the dispatcher's switch matches them
/// exactly, including letter case.
/// </summary>
public class XiaoMiConstants {

	public const string CALLBACKTYPE_InitSDK = "InitSDK";
	public const string CALLBACKTYPE_Login = "Login";
	public const string CALLBACKTYPE_SwitchAccount = "SwitchAccount";
	public const string CALLBACKTYPE_UserCenter = "UserCenter";
	public const string CALLBACKTYPE_Pay = "Pay";
	public const string CALLBACKTYPE_ExitSDK = "ExitSDK";
	public const string CALLBACKTYPE_Ads = "Ads";
	
}
