/*
 * On Android only, calls the static Java method TrustEveryone on a lazily loaded class; elsewhere
 * it does nothing.
 */
using UnityEngine;

public class TrustEveryoneBinding
{
	private static AndroidJavaClass ajc = null;

	public static void TrustEveryone()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (ajc == null)
			{
				ajc = new AndroidJavaClass("com.xl.trusteveryone.MainActivity");
			}
			
			ajc.CallStatic("TrustEveryone");
		}
	}
}
