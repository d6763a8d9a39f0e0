/*
 * When gimmeAShot is set, after the camera renders, copies a 10 by 10 pixel corner of its target
 * texture into loadingImg and clears the flag.
 */
using UnityEngine;

[System.Serializable]
public class CameraShot : MonoBehaviour {
	
	public bool gimmeAShot;
	
	public Texture2D loadingImg;
	
	public void Start (){}
	
	public void OnPostRender (){
		if( gimmeAShot ){
			// ReadPixels reads from the active render texture, so the camera's target is made
			// active and the previous one is restored afterwards.
			var old_rt = RenderTexture.active;
			RenderTexture.active = camera.targetTexture;
			loadingImg = new Texture2D( 10 , 10 );
			
			loadingImg.ReadPixels( new Rect(0, 0, 10 , 10) , 0, 0);
			loadingImg.Apply();
        	RenderTexture.active = old_rt;
		
			gimmeAShot = false;
		}
	}
}
