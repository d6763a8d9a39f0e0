/*
 * Shows a consumable item looked up by key. For keys containing "EPART_", it also shows a hint and
 * a button that jumps to another scene. Goto and Confirm both close the popup through
 * manager.ButtonTap.
 */
using UnityEngine;

[System.Serializable]
public class PopupItem : MonoBehaviour
{
	public				PopupManager			manager;
	public				bool					messageSent;
	public				ConsumeItem				myItem;
	public				UITexture				icon;
	public				UILabel					myNameLabel;
	public				UILabel					myInfoLabel;
	
	public				GameObject				upGroup;
	public				GameObject				haveGotoGroup;
	public				GameObject				noGotoGroup;
	public				Transform				window;
	public				UILabel					gotoInfoLabel;
	
	public virtual void Confirm () { if (messageSent) return; messageSent = true;this.manager.ButtonTap(string.Empty); }
	/// <summary>
	/// "EPART_1" goes to LevelSelect and other keys to Event. The scene load is started, not
	/// awaited, before the award window closes and Confirm reports.
	/// </summary>
	public virtual void Goto()
	{
	if(myItem.key == "EPART_1")
		StartCoroutine (ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
	else
		StartCoroutine (ApplicationLoader.singleTon.LoadLevel("Event"));
		
	AwardDisplayer.singleTon.CloseWindow();
	Confirm();
	}
	public virtual void Reflesh(string text)
	{
		// text is the item key and indexes myItemDic directly.
		myItem = ItemManager.singleTon.myItemDic[text];
		
		icon.material.mainTexture = myItem.GetIcon();
		myNameLabel.text = myItem.GetName();
		myInfoLabel.text = myItem.GetInfo();
		
		if(text.Contains("EPART_"))
			{
			if(text == "EPART_1")
				gotoInfoLabel.text = "每一场战役的最后关卡必定掉落。";
			else
				gotoInfoLabel.text = "可在资源宝库副本中获得。";
			}
		else
			{
			// Non-EPART items lose the goto row. upGroup moves down 25, the window shrinks by 50,
			// and the no-goto group replaces the goto group.
			var tempPos = upGroup.transform.localPosition.y - 25;
			upGroup.transform.localPosition = new Vector3(upGroup.transform.localPosition.x, tempPos, upGroup.transform.localPosition.z);
			tempPos = window.transform.localScale.y - 50;
			window.transform.localScale = new Vector3(window.transform.localScale.x, tempPos, window.transform.localScale.z);
			
			noGotoGroup.SetActive(true);
			haveGotoGroup.SetActive(false);
			}
	}
	public virtual void ChangeTitle (string text) { }
	public virtual void ChangeInfo (string text) { }
	public virtual	void Main() { }
}
