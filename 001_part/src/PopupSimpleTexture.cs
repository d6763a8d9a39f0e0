/*
 * Shows a texture popup sized from a "<meow>"-separated string: a width factor, a height factor
 * and an optional "false" to drop the aspect rule. Tapping the texture notifies the manager once
 * through NullInfoTap. Height is a fraction of root.manualHeight, and width follows either the
 * manager's screenRatio or the scaled height.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupSimpleTexture : MonoBehaviour
{
	public PopupManager manager;
	public UIRoot root;
	public bool messageSent;
	public UITexture myTexture;
	
	public void TextureTap(){
		if (messageSent)
			return;
		
		messageSent = true;
		manager.NullInfoTap();
	}
	
	public void RefleshPic( Texture tex ){
		myTexture.material.mainTexture = tex;
	}
	
	public void Reflesh( string text ){
		string[]		splitted;
		float			xBound,
						yBound;
		bool			keepImageRatio;
		
		splitted = Regex.Split( text, "<meow>", RegexOptions.IgnoreCase);
		if ( splitted.Length > 0 )
			xBound = float.Parse(splitted[0]);
		else
			xBound = 1;
		if ( splitted.Length > 1 )
			yBound = float.Parse(splitted[1]);
		else
			yBound = 1;
		
		// Only the exact string "false" disables the ratio; a missing or different third segment
		// keeps it.
		if ( splitted.Length > 2 && splitted[2]=="false" ){
			keepImageRatio = false;
		} else
			keepImageRatio = true;
			
		// The height factor is turned into units here. For example, 0.5 with manualHeight 640
		// gives a height of 320.
		yBound = yBound * root.manualHeight;
		myTexture.gameObject.transform.localScale = new Vector3(myTexture.gameObject.transform.localScale.x, yBound, myTexture.gameObject.transform.localScale.z );
		if ( keepImageRatio ){
			// With the ratio kept, width is x / screenRatio * manualHeight. For example, 0.5 / 1.5
			// * 640 ≈ 213.3.
			xBound = xBound / manager.screenRatio * root.manualHeight;
			myTexture.gameObject.transform.localScale = new Vector3(xBound, myTexture.gameObject.transform.localScale.y, myTexture.gameObject.transform.localScale.z );
		} else{
			// Without the ratio, the width factor multiplies the already scaled height. A factor
			// of 2 with height 320 gives width 640.
			xBound = xBound * yBound;
			myTexture.gameObject.transform.localScale = new Vector3(xBound, myTexture.gameObject.transform.localScale.y, myTexture.gameObject.transform.localScale.z );
		}
	}
}
