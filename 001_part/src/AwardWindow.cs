/*
 * Fills a reward window: Inti shows whichever sections are in use (title, summary lines,
 * experience bar, icon grid or tip text) plus a confirm button, shifts root transforms to fit them
 * and sizes the background. For aniLength it sets playingAni, and during that time Update pins the
 * experience bar at its start value. Afterwards Update fills the bar to the new level, raises the
 * level-up popup and then enables the confirm button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AwardWindow:MonoBehaviour
{
	/// <summary>
	/// True during Inti's opening wait. While it is set, Update keeps the experience bar at oldBar.
	/// </summary>
	public bool playingAni = false;
	
	public float aniLength = 0.5f;
	public Transform root0;
	public Transform root1;
	public Transform root2;
	public Transform root3;
	public Transform root4;
	public Transform bgTexture;
	
	public UILabel titleLabel;
	public UILabel[] textLabel;
	public List<string> strList = new List<string>();
	
	public GameObject expBarGroup;
	public UISlider expBar;
	public UILabel expBarText;
	/// <summary>
	/// Bar values hold the level in the integer part and the progress in the fraction, so 3.4 shows
	/// LV3 with the slider at 0.4. curBar is the animated value and lastBar is its value on the
	/// previous frame.
	/// </summary>
	public float oldBar;
	public float newBar;
	public float lastBar;
	public float curBar;
	
	public GameObject itemsGroup;
	public Transform itemsBg;
	public UIPanel itemsPanel;
	public Transform itemsAnchor;
	public UIDraggablePanel itemDragPanel;
	
	public UILabel gameTip;
	
	public GameObject confirmButtonGroup;
	public Collider confirmButtonCollider;
	public UILabel confirmButtonText;
	public GameObject victoryButton;
	public GameObject loseButton;
	
	private int i;
	
	/// <summary>
	/// Removes the five summary keys from items, which changes the caller's dictionary; the entries
	/// left over are drawn as icons. val adds up the height of each visible section, and each
	/// section raises some of root1 to root4 by about half its height. At the end root0 moves down
	/// by val/2.
	/// </summary>
	public IEnumerator Inti(string title,Dictionary<string,object> items,float oldLevel,float newLevel,string bullShit)
	{
		oldBar = oldLevel;
		newBar = newLevel;
		
		float val = 0;
		float newY;
		Vector3 newPos;
		if(!string.IsNullOrEmpty(title))
		{
			titleLabel.text = title;
			titleLabel.gameObject.SetActive(true);
			
			val+=30;
			
			newY = root4.localPosition.y + 30;
			newPos = root4.localPosition;
			newPos.y = newY;
			root4.localPosition = newPos;
		}
		
		strList.Clear();	
		if(items.ContainsKey("00_Money"))
		{
			if(!string.IsNullOrEmpty(items["00_Money"] as string))
				strList.Add(IconManager.GetLongText(items["00_Money"] as string));
			items.Remove("00_Money");
		}
		if(items.ContainsKey("10_Exp"))
		{
			if(!string.IsNullOrEmpty(items["10_Exp"] as string))
				strList.Add(IconManager.GetLongText(items["10_Exp"] as string));
			items.Remove("10_Exp");
		}
		if(items.ContainsKey("11_Score"))
		{
			if(!string.IsNullOrEmpty(items["11_Score"] as string))
				strList.Add(IconManager.GetLongText(items["11_Score"] as string));
			items.Remove("11_Score");
		}
		if(items.ContainsKey("12_Badge"))
		{
			if(!string.IsNullOrEmpty(items["12_Badge"] as string))
				strList.Add(IconManager.GetLongText(items["12_Badge"] as string));
			items.Remove("12_Badge");
		}
		if(items.ContainsKey("13_Dkp"))
		{
			if(!string.IsNullOrEmpty(items["13_Dkp"] as string))
				strList.Add(IconManager.GetLongText(items["13_Dkp"] as string));
			items.Remove("13_Dkp");
		}
		
		if(strList.Count>0)
		{
			// Summary lines beyond the number of labels are dropped.
			for(i = 0;i<Mathf.Min(strList.Count,textLabel.Length);i++)
			{
				textLabel[i].text = strList[i];
				textLabel[i].gameObject.SetActive(true);
			}
			
			val+=40;
			
			newY = root4.localPosition.y + 20;
			newPos = root4.localPosition;
			newPos.y = newY;
			root4.localPosition = newPos;
			
			newY = root3.localPosition.y + 20;
			newPos = root3.localPosition;
			newPos.y = newY;
			root3.localPosition = newPos;
		}
		
		if(oldLevel!=newLevel)
		{
			expBarGroup.SetActive(gameObject);
		
			val+=50;
			
			newY = root3.localPosition.y + 25;
			newPos = root3.localPosition;
			newPos.y = newY;
			root3.localPosition = newPos;
			
			newY = root2.localPosition.y + 25;
			newPos = root2.localPosition;
			newPos.y = newY;
			root2.localPosition = newPos;
			
			// The confirm button stays gray and unclickable until Update has filled the bar to
			// newBar.
			confirmButtonCollider.enabled = false;
			confirmButtonText.color = Color.gray;
		}
		
		victoryButton.SetActive(true);
		loseButton.SetActive(false);
		if(items.Count>0)
		{
			// More than 16 icons (four full rows) turns on dragging. The anchor stays hidden until
			// the opening wait ends.
			if(items.Count>16)
			{
				itemDragPanel.enabled = true;
				itemsAnchor.gameObject.SetActive(false);
			}
			
			itemsGroup.SetActive(true);
			
			float itemNum = items.Count;
			// Number of visible rows, capped at four. For example, 6 items give ceil(1.5) = 2
			// rows, so the background and clip are 200 high and the anchor rises by 50. With 17
			// items there are still 4 rows and the rest scroll.
			int boxNum = (int)Mathf.Min(4,Mathf.Ceil(itemNum/4));
			
			int backSize = boxNum*100;
			Vector3 bgSize = itemsBg.localScale;
			bgSize.y = backSize;
			itemsBg.localScale = bgSize;
			itemsPanel.clipRange = new Vector4(0,0,400,boxNum*100);
			
			float newSize = itemsAnchor.localPosition.y+(boxNum-1)*50;
			Vector3 anchorPos = itemsAnchor.localPosition;
			anchorPos.y = newSize;
			itemsAnchor.localPosition = anchorPos;
			
			List<string> keyList = new List<string>();
			foreach(KeyValuePair<string,object> y in items)
			{
				keyList.Add(y.Key);
			}
			// Sorting the keys gives the icons a fixed order rather than the dictionary's
			// enumeration order.
			keyList.Sort();
			i=0;
			foreach(string key in keyList)
			{
				GenricIcon item = Instantiate(AwardDisplayer.singleTon.itemPrefab) as GenricIcon;
				item.Inti(items[key],true);
				item.transform.parent = itemsAnchor;
				item.transform.localScale = Vector3.one;
				// Four columns 100 apart, so index 5 lands at (100, -100).
				item.transform.localPosition = new Vector3((i%4)*100,(i/4)*-100,0);
				item.gameObject.SetActive(true);
				i++;
			}
		
			val+=20;
			
			newY = root2.localPosition.y + 10;
			newPos = root2.localPosition;
			newPos.y = newY;
			root2.localPosition = newPos;
			
			newY = root1.localPosition.y + 10;
			newPos = root1.localPosition;
			newPos.y = newY;
			root1.localPosition = newPos;
			
			val += (boxNum*100);
			
			newY = root2.localPosition.y + (boxNum*50);
			newPos = root2.localPosition;
			newPos.y = newY;
			root2.localPosition = newPos;
			
			newY = root1.localPosition.y + (boxNum*50);
			newPos = root1.localPosition;
			newPos.y = newY;
			root1.localPosition = newPos;
		}else if(title == LocLang.GetLocString("Award_BattleLos") || !string.IsNullOrEmpty(bullShit))
		{
			itemsGroup.SetActive(true);
			if(title == LocLang.GetLocString("Award_BattleLos"))
				gameTip.text = LocLang.GetLocString("LoseTip_"+UnityEngine.Random.Range(0,21));
			else
				gameTip.text = bullShit;
			gameTip.enabled = true;
			
			Vector3 tipBgSize = itemsBg.localScale;
			// 28 units per unit of the label's relative height, plus 30.
			tipBgSize.y = gameTip.relativeSize.y*28+30;
			itemsBg.localScale = tipBgSize;
			
			val+=110;
			
			newY = root2.localPosition.y + 20;
			newPos = root2.localPosition;
			newPos.y = newY;
			root2.localPosition = newPos;
			
			newY = root1.localPosition.y + 90;
			newPos = root1.localPosition;
			newPos.y = newY;
			root1.localPosition = newPos;
			
			val += gameTip.relativeSize.y*28;
			
			newY = root2.localPosition.y + gameTip.relativeSize.y*14;
			newPos = root2.localPosition;
			newPos.y = newY;
			root2.localPosition = newPos;
			
			newY = root1.localPosition.y + gameTip.relativeSize.y*14;
			newPos = root1.localPosition;
			newPos.y = newY;
			root1.localPosition = newPos;
			
			victoryButton.SetActive(false);
			loseButton.SetActive(true);
		}
		
		confirmButtonGroup.SetActive(true);
		val+=40;
		
		newY = root1.localPosition.y + 40;
		newPos = root1.localPosition;
		newPos.y = newY;
		root1.localPosition = newPos;
		
		newY = root0.localPosition.y - (val/2);
		newPos = root0.localPosition;
		newPos.y = newY;
		root0.localPosition = newPos;
		
		// The height has a floor of 250 before dividing by 0.8. For example, title plus summary
		// lines give val = 30+40+40 = 110, then 90+110 = 200, so the result is 250/0.8 = 312.5.
		float temp = (Mathf.Max(250,90+val))/0.8f;
		Vector3 bgScale = bgTexture.localScale;
		bgScale.y = temp;
		bgTexture.localScale = bgScale;
		
		playingAni = true;
		
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(aniLength));

		playingAni = false;
		
		// Shows the anchor again if it was hidden for a long item list.
		itemsAnchor.gameObject.SetActive(true);
		
	}
	
	
	/// <summary>
	/// After the opening wait, adds Timer.deltaRealTime to curBar each frame until it reaches
	/// newBar, then clamps it there and enables the confirm button.
	/// </summary>
	public void Update()
	{
		if(!playingAni)
		{
			if(expBarGroup.activeSelf)
			{
				if(curBar>=newBar)
					return;
				
				curBar+=Timer.deltaRealTime;
				if(curBar>=newBar)
				{
					curBar = newBar;
					confirmButtonCollider.enabled = true;
					confirmButtonText.color = Color.white;
				}
				
				expBarText.text = "LV"+Mathf.Floor(curBar);
				expBar.sliderValue = curBar%1;
				
				// Fires on the frame the integer level first matches that of newBar. From 3.4 to
				// 5.2 it fires as curBar passes 5.0, not at 4.0; from 3.2 to 3.8 it never fires.
				if(Mathf.Floor(lastBar)!=Mathf.Floor(curBar) && Mathf.Floor(curBar)==Mathf.Floor(newBar))
				{
					AwardDisplayer.singleTon.PopLevelUpWindow();
					
					string tip = LocLang.GetLocString("LevelUp_"+Mathf.Floor(newBar));
					if(!string.IsNullOrEmpty(tip))
					{
						PopupManager.SetCallBack(null,string.Empty);
						PopupManager.CallPopupOneButton(string.Empty,tip,"OK");
					}
				}
				
				lastBar = curBar;
				
			}
		}else{
			// Pinning both values to oldBar means filling starts there once playingAni clears.
			if(expBarGroup.activeSelf)
			{
				lastBar = oldBar;
				curBar = oldBar;
				expBarText.text = "LV"+Mathf.Floor(curBar);
				expBar.sliderValue = curBar%1;
			}
		}
		
		
	}
}
