/*
 * Sends any scene opened before the start scene has finished booting back to scene 0, remembering
 * that scene's index.
 */
using UnityEngine;

[System.Serializable]
public class JumpToStart : MonoBehaviour {

	public virtual void Awake() {
		// When scene 0 itself runs this, it only prints a console message.
		if(Application.loadedLevel == 0)
		{
			print("先把场景加入场景列表里！操你妈傻逼unity卡死好几回！害老子白做！");
		}
		else
		{
			if(!GameStart.totalLoaded)
			{
				// GameStart.ContinueLoading later loads this index instead of the menu.
				GameStart.jumpToLevel = Application.loadedLevel;
				Application.LoadLevel(0);
			}
		}
	}

	public virtual void Main () {
	}

}
