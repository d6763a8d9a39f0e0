/*
 * Plays the configured sound on press down only, not on release.
 */
using UnityEngine;

[System.Serializable]
public class ButtonSound:MonoBehaviour
{
	public int myButtonSoundIndex=4;
	public void OnPress(bool bol)
	{
		if(bol)AudioManager.PlaySound(myButtonSoundIndex);
	}
}
