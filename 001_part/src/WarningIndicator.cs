/*
 * Shows the warning renderer while any listed warning key is active in WarningManager. It keeps
 * the renderer hidden whenever TurtManager is displaying.
 */
using UnityEngine;

[System.Serializable]
public class WarningIndicator : MonoBehaviour 
{
	public Renderer myWarningTexture;
	public string[] myWarningIndex;
	[System.NonSerialized]
	public static int i;
	
	public bool boo;
	public void Start () 
	{
		myWarningTexture.enabled=false;
	}
	
	public void Update () 
	{
		boo=false;
		if(TurtManager.displaying)
		{
			boo=false;
		}
		else
		{
			// Stops at the first active warning, since one is enough to show the indicator.
			for(i=0;i<myWarningIndex.Length;i++)
			{
				if(WarningManager.CheckWarning(myWarningIndex[i]))
				{
					boo=true;
					break;
				}
			}
		}
		if(myWarningTexture.enabled!=boo)
		myWarningTexture.enabled=boo;
	}
}
