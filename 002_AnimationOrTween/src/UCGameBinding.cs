/*
 * Forwards calls to an Android Java object, on Android only. Every method creates that object on
 * first use if it is missing, then calls the matching Java method. On other platforms each call
 * does nothing, and GetSessionId returns an empty string.
 */
using UnityEngine;

public class UCGameBinding
{
	/// <summary>
	/// Created by whichever method runs first, then reused by all later calls.
	/// </summary>
	private static AndroidJavaObject ajo = null;

	/// <summary>
	/// The landscape flag is true only for LandscapeLeft or LandscapeRight, so Portrait,
	/// PortraitUpsideDown or AutoRotation pass false. This overload fills the remaining arguments
	/// with 4, true, false, false.
	/// </summary>
	public static void Init(int cpId, int gameId, int serverId)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCInit", cpId, gameId, serverId, 
			         ((Screen.orientation == ScreenOrientation.LandscapeLeft) ||
			         (Screen.orientation == ScreenOrientation.LandscapeRight)), 
			         4, true, false, false);
		}
	}
	
	/// <summary>
	/// Same as the shorter Init but uses the caller's floatBtnPos; the last three arguments stay
	/// true, false, false.
	/// </summary>
	public static void Init(int cpId, int gameId, int serverId, int floatBtnPos)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCInit", cpId, gameId, serverId, 
			         ((Screen.orientation == ScreenOrientation.LandscapeLeft) ||
			         (Screen.orientation == ScreenOrientation.LandscapeRight)), 
			         floatBtnPos, true, false, false);
		}
	}
	
	/// <summary>
	/// Only the final argument comes from the caller; the two before it stay true and false.
	/// </summary>
	public static void Init(int cpId, int gameId, int serverId, int floatBtnPos, bool isDebug)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCInit", cpId, gameId, serverId, 
			         ((Screen.orientation == ScreenOrientation.LandscapeLeft) ||
			         (Screen.orientation == ScreenOrientation.LandscapeRight)), 
			         floatBtnPos, true, false, isDebug);
		}
	}
	
	/// <summary>
	/// Passes every argument through; the orientation flag is computed the same way as in the other
	/// overloads.
	/// </summary>
	public static void Init(int cpId, int gameId, int serverId, int floatBtnPos, bool enablePayHistory, bool enableSwitchingAccount, bool isDebug)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCInit", cpId, gameId, serverId, 
			         ((Screen.orientation == ScreenOrientation.LandscapeLeft) ||
			         (Screen.orientation == ScreenOrientation.LandscapeRight)), 
			         floatBtnPos, enablePayHistory, enableSwitchingAccount, isDebug);
		}
	}

	public static void Login()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCLogin");
		}
	}
	
	/// <summary>
	/// Returns the Java method's string on Android and an empty string elsewhere.
	/// </summary>
	public static string GetSessionId()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			return ajo.Call<string>("UCGetSessionId");
		}

		return string.Empty;
	}

	public static void LogOut() 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCLogOut");
		}
	}

	/// <summary>
	/// ShowFloatButton and HideFloatButton call the same Java method, with true and false
	/// respectively.
	/// </summary>
	public static void ShowFloatButton()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCShowFloatButton", true);
		}
	}
	
	public static void HideFloatButton() 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCShowFloatButton", false);
		}
	}
	
	public static void EnterUserCenter() 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCEnterUserCenter");
		}
	}
	
	/// <summary>
	/// Both the trade id and the price are passed as strings, unchanged.
	/// </summary>
	public static void Pay(string tradeId, string price)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}

			ajo.Call("UCPay", tradeId, price);
		}
	}
	
	public static void Exit() 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCExit");
		}
	}
	
	/// <summary>
	/// Passes objName to the Java side unchanged.
	/// </summary>
	public static void SetCallback(string objName)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.ucgame.MainActivity");
			}
			
			ajo.Call("UCSetCallback", objName);
		}
	}
}
