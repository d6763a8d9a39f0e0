/*
 * Shows and closes a web view through an Android Java object that is created on first use. Every
 * Show overload ends in the eight-argument one, filling omitted arguments from the public static
 * fields. That overload writes all its arguments back into those fields before calling Java, so
 * later short calls reuse the last values. Off Android, only the fields change.
 */
using UnityEngine;

public class WebViewBinding
{
	/// <summary>
	/// Defaults for the shorter Show overloads; each full Show call replaces all of them, even off
	/// Android.
	/// </summary>
	public static string webURL = "http://www.baidu.com";
	public static float marginLeft = 0.0f;
	public static float marginTop = 0.0f;
	public static float marginRight = 0.0f;
	public static float marginBottom = 0.0f;
	public static int positionType = 1;
	public static float picScale = 1.0f;
	public static string closePictureName = "webview_close0";
	
	private static AndroidJavaObject ajo = null;
	
	public static void Show()
	{
		Show(webURL, marginLeft, marginTop, marginRight, marginBottom,
		     positionType, picScale, closePictureName);
	}
	
	public static void Show(string URL)
	{
		Show(URL, marginLeft, marginTop, marginRight, marginBottom,
		     positionType, picScale, closePictureName);
	}
	
	public static void Show(float left, float top, float right, float bottom)
	{
		Show(webURL, left, top, right, bottom,
		     positionType, picScale, closePictureName);
	}
	
	public static void Show(string URL, float left, float top, float right, float bottom)
	{
		Show(URL, left, top, right, bottom,
		     positionType, picScale, closePictureName);
	}
	
	public static void Show(int posType)
	{
		Show(webURL, marginLeft, marginTop, marginRight, marginBottom,
		     posType, picScale, closePictureName);
	}
	
	public static void Show(int posType, float scale)
	{
		Show(webURL, marginLeft, marginTop, marginRight, marginBottom,
		     posType, scale, closePictureName);
	}

	public static void Show(int posType, float scale, string closePicName)
	{
		Show(webURL, marginLeft, marginTop, marginRight, marginBottom,
		     posType, scale, closePicName);
	}
	
	public static void Show(string URL, int posType)
	{
		Show(URL, marginLeft, marginTop, marginRight, marginBottom,
		     posType, picScale, closePictureName);
	}
	
	public static void Show(string URL, int posType, float scale)
	{
		Show(URL, marginLeft, marginTop, marginRight, marginBottom,
		     posType, scale, closePictureName);
	}
	
	public static void Show(string URL, float left, float top, float right, float bottom, int posType)
	{
		Show(URL, left, top, right, bottom,
		     posType, picScale, closePictureName);
	}
	
	public static void Show(string URL, float left, float top, float right, float bottom, int posType, float scale)
	{
		Show(URL, left, top, right, bottom,
		     posType, scale, closePictureName);
	}
	
	/// <summary>
	/// For example, Show("page", 10, 20, 0, 0) stores that URL and those margins, so a later
	/// Show(2) shows the same page with the same margins and position type 2.
	/// </summary>
	public static void Show(string URL, float left, float top, float right, float bottom, int posType, float scale, string closePicName)
	{
		webURL = URL;
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
		positionType = posType;
		picScale = scale;
		closePictureName = closePicName;

		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
			}
		
			// All eight values are passed in this order, read back from the fields just set.
			ajo.Call("WebViewShow", webURL, marginLeft, marginTop, marginRight, marginBottom, positionType, picScale, closePictureName);
		}
	}
	
	/// <summary>
	/// Creates the Java object if needed, even just to close.
	/// </summary>
	public static void Close()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajo == null)
			{
				ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
			}
		
			ajo.Call("WebViewClose");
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
				ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
			}
			
			ajo.Call("WebViewSetCallback", objName);
		}
	}
}
