/*
 * Shows the image that GetSetFiles holds under the key "aaa2" on rend1. If there is none, it
 * downloads an image, shows it on rend2 and stores it under that key so a later run finds it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GetImageTest : MonoBehaviour {
	
	public Renderer rend1;
	public Renderer rend2;
	public IEnumerator  Start (){
		Texture2D image = null;
		image = GetSetFiles.GetImage( "aaa2" );
		
		if( image != null ){
			Debug.Log( "Load from Local" );
			image.mipMapBias = -1;
			image.anisoLevel = 9;
			rend1.material.mainTexture = image;
		}else{
			Debug.Log( "Load from Web" );
			WWW www = new WWW("http://img14.360buyimg.com/da/g13/M03/0B/1A/rBEhUlI2tJUIAAAAAAA6VcflRc0AADNFQDThWQAADpt858.jpg");
      
	      	// Start runs as a coroutine, so yielding the WWW waits for the download to finish
	      	// before its texture is read.
	      	yield return www;
	      
	      	image = www.texture;
	      	
	      	image.mipMapBias = -1;
	      	rend2.material.mainTexture = image;
	      	GetSetFiles.SetImage( "aaa2" , image ); 
		}
		
	}
	
	public void Update (){
	}
}
