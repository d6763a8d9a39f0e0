using UnityEngine;

[System.Serializable]
public class CheckShieldWord : MonoBehaviour {
	
	public TextAsset nameList;
	public TextAsset wordLab;
	
	public void Start (){
		// Lines end at "\n" only, so a trailing "\r" stays on each name and can stop it matching.
		string[] names = System.Text.RegularExpressions.Regex.Split(nameList.text, "\n",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		for( int i = 0 ; i <names.Length ; i++ ){
			// Logs every name from the list that appears anywhere in the word text.
			if(wordLab.text.Contains( names[i] ) )	Debug.Log( names[i] );	
		}
		
	}
}
