using UnityEngine;

[System.Serializable]
public class CheckShieldWord : MonoBehaviour {
	
	public TextAsset nameList;
	public TextAsset wordLab;
	
	public void Start (){
		// Lines end at "\r\n" or "\n"; empty lines hold no name.
		string[] names = nameList.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		
		for( int i = 0 ; i <names.Length ; i++ ){
			// Logs every name from the list that appears anywhere in the word text.
			if(wordLab.text.Contains( names[i] ) )	Debug.Log( names[i] );	
		}
		
	}
}
