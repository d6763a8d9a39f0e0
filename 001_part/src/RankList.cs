/*
 * Shows a paged leaderboard for five list types, ten ranks per page, using a cache in playerDic
 * keyed by rank. GetPlayerRank switches tabs, clears the cache and calls GetData(0,0), which loads
 * a first batch plus the player's own rank to choose the start page. Reflesh then fills the
 * displayers. Each page button stores the old page in lastPage before changing listPage, so
 * Reflesh can tell the direction and fetch a thirty-rank window when the target page is not fully
 * cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RankList : MonoBehaviour
{
    [System.NonSerialized]
	public static RankList singleTon;
    
	/// <summary>
	/// Tab index of the list on show; asking GetPlayerRank for this same index returns at once and
	/// keeps the cache.
	/// </summary>
	public int curIndex;
	
	/// <summary>
	/// listPage is the page on show; lastPage is the page before the latest move; endPage is the
	/// last page found to hold data, or -1 while still unknown.
	/// </summary>
	public int listPage;
	public int lastPage;
	public int endPage;
	
    /// <summary>
    /// The page that holds the player's own rank, set by the first fetch of each list.
    /// </summary>
    public int homePage;
	
    public string curListName;
    /// <summary>
    /// Keyed by 1-based rank. Values are UnionDataLite for the guild list and TotalRankData for the
    /// others.
    /// </summary>
    public Dictionary<int,System.Object> playerDic =new Dictionary<int, object>();

    public UILabel[] listLabel;//0pve  1guild 2pwoer 3elo 4activity
    public UISprite[] listBg;
    public string[] buttonSlecetSpriteName;
    public  string[] buttonNoSpriteName; 
    public int myRank;

    public RankDisplayer[] displayer;
    public UILabel nameLabel;
    public UILabel scoreLabel;

    public TextMesh ladelNameLabel;
    
    public GameObject noListTip;

	public virtual void Start () 
	{
        singleTon=this;
		
        StartCoroutine(GetPlayerRank(0));
	}
	
    public virtual IEnumerator GetPlayerRank(int index)
    {
        if(curIndex==index)
            yield break;
        curIndex = index;
        playerDic.Clear();

        nameLabel.text=LocLang.GetLocString("RankList_Player");
		if(index == 0){
			curListName = "pve";
		}else if(index == 1){
            nameLabel.text=LocLang.GetLocString("RankList_Union");
			curListName = "guild";	
		}else if(index == 2){
			curListName = "power";	
		}else if(index == 3){
			curListName = "elo";
		}else if(index == 4){
			curListName = "activity";
		}


		// Highlights only the chosen tab; listLabel, listBg and both sprite-name arrays must be
		// the same length.
		for(int i=0;i<listLabel.Length;i++)
		{
			if(i!=index)
			{
				listLabel[i].color = Color.grey;
				listBg[i].spriteName = buttonNoSpriteName[i];
			}
			else
			{
		        listLabel[i].color = Color.white;
				listBg[i].spriteName = buttonSlecetSpriteName[i];
			}
		}
		
       
 
		
		// Range 0,0 sends no range fields and also sets myRank, homePage, listPage and lastPage.
		yield return StartCoroutine(GetData(0,0));
        noListTip.SetActive(false);
        // The guild list never shows the empty tip here. Other lists with no entries reset to page
        // 0 and show the tip.
        if (curListName == "guild")
        {
        	
        }
        else
        {
        	if (playerDic.Count == 0)
        	{
                listPage = 0;
                lastPage = 0;
            	noListTip.SetActive(true);
        	}
        	
        }
		
		yield return StartCoroutine(Reflesh(listPage));

        scoreLabel.text=LocLang.GetLocString("RankList_ScoreName" + index);

        ladelNameLabel.text = LocLang.GetLocString("RankList_ListName" + index);
        // Resetting endPage lets PageRight move forward until Reflesh finds an empty page.
        endPage=-1;
	}
	
    public virtual IEnumerator GetData(int start,int end)
	{
        WWWForm form = new WWWForm();
        form.AddField("type",curListName);

		// A range is sent only when both bounds are nonzero, and any bound below 1 is raised to 1.
		if(start!=0&&end!=0)
		{
			if(start<=0)
			{
				start = 1;
			}
			
			if(end<=0)
			{
				end = 1;
			}
			form.AddField("start",start);
			form.AddField("end",end);
		}
			
		NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/rank/",form,resultHash,true));

        if(resultHash.isValid)
        {
			try
			{
                Hashtable dataHash = resultHash.hash["rank_list"] as Hashtable;
				
				if(dataHash.Keys.Count>0)
				{
					foreach(DictionaryEntry de in dataHash)
					{
                        if(curListName=="guild")
                        {
						
						// Ranks that are already cached are kept, so overlapping windows never
						// replace entries.
						if(!playerDic.ContainsKey(int.Parse(de.Key as string)))
						{
							UnionDataLite newUnionData = new UnionDataLite();
							newUnionData.Inti(de.Value as Hashtable);
						
							playerDic.Add(int.Parse(de.Key as string),newUnionData);
						}
						
                        }
                        else
                        {
                            
                        if(!playerDic.ContainsKey(int.Parse(de.Key as string)))
						{
							TotalRankData newRankData = new TotalRankData();
							newRankData.Inti(de.Value as Hashtable);
						
							playerDic.Add(int.Parse(de.Key as string),newRankData);
						}
						
                        }
					}
				}
				
				if(start==0&&end==0)
				{
                    myRank = int.Parse(Convert.ToString((resultHash.hash["own"] as UnityScript.Lang.Array)[0]));
                	
                	// Example: myRank 25 gives 24/10 = 2, and page 2 covers ranks 21 to 30. A rank
                	// of 0 or below gives page 0.
                	homePage = Mathf.Max(0,(myRank-1)/10);
	                listPage = homePage;
	                lastPage = homePage;
				}
			}
			catch(Exception e)
			{
                Debug.Log(e); 	
			}		
        }
	}
	
    public virtual IEnumerator Reflesh(int page)
    {
        // Fetches only when one of the page's ten ranks is missing. Moving forward to page 3
        // requests ranks 31 to 60. Moving back to page 3 requests 11 to 40, and back to page 1
        // requests -9 to 20, which GetData clamps to 1 to 20. If listPage equals lastPage, nothing
        // is fetched.
        if (!CheckCurPageOk(page,true))
        {
        	if(listPage>lastPage)
	        {
	            yield return StartCoroutine(GetData(page*10+1,page*10+30));
	        }else if(listPage<lastPage)
	        {
	            yield return StartCoroutine(GetData(page*10-19,page*10+10));
	        }
        }
        
        // When a forward step lands on an empty page right after lastPage, the view falls back to
        // lastPage. That page is recorded as endPage so PageRight stops there.
        if(!CheckCurPageOk(listPage,false)&&page==listPage&&listPage==lastPage+1)
        {
        	listPage = lastPage;
        	page = listPage;
        	endPage = lastPage;
        }

        // Slot i shows rank page*10+1+i; slots with no cached rank are hidden.
        for(int i=0;i<displayer.Length;i++)
        {
        	if(playerDic.ContainsKey(page*10+1+i))
            {
                displayer[i].Inti(page*10+1+i,playerDic[page*10+1+i]);
            }
            else
            {
                displayer[i].gameObject.SetActive(false);		
            }
        }
    }
	
    /// <summary>
    /// With fullpage true, checks that all ten ranks of the page are cached; with false, that at
    /// least one is. The final return is true when the full check passes and false when no rank was
    /// found.
    /// </summary>
    public virtual bool CheckCurPageOk(int page,bool fullpage)
    {
        if (fullpage)
        {
        	for(int i=page*10+1;i<=page*10+10;i++)
            {
                if(!playerDic.ContainsKey(i))
                {
                    return false; 
                }
            }        
        }
        else
        {
        	for(int i=page*10+1;i<=page*10+10;i++)
            {
                if(playerDic.ContainsKey(i))
                {
                    return true; 
                }
            }        
        }
        return fullpage;
    }
	/// <summary>
	/// lastPage is set first so Reflesh sees a backward move. At page 0 nothing is refreshed.
	/// </summary>
	public virtual void PageLeft()
    {
        lastPage = listPage;
        if(listPage<=0)
        {
            listPage=0;
        }
        else
        {
	        listPage--;
			StartCoroutine (Reflesh (listPage));
        }

    }
	
    public virtual void PageRight()
    {
    	lastPage = listPage;
        // Stops at a known last page, and also when the current page has no entries.
        if(endPage!=-1&&lastPage>=endPage)
        {
        	return;
        }
        
        if(!CheckCurPageOk(listPage,false))
        {
        	return;
        }

        listPage++;
		StartCoroutine (Reflesh (listPage));
    }
    
    /// <summary>
    /// Jumps to the player's own page; Reflesh infers the direction by comparing it with lastPage.
    /// </summary>
    public virtual void PageHome()
    {
        lastPage = listPage;
		listPage=homePage;
		StartCoroutine (Reflesh (listPage));
    }

    /// <summary>
    /// Jumps to page 0; coming from a later page, Reflesh treats this as a backward move.
    /// </summary>
    public virtual void PageFirst()
    {
        lastPage = listPage;
		listPage=0;
		StartCoroutine (Reflesh (listPage));
    }
    
}
