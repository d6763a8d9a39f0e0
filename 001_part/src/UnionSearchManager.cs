/*
 * Searches unions and sends join applications. Start saves the panel position and runs Search.
 * Search clears the list and the old rows, posts the keyword, parses each "infos" entry into
 * UnionData and builds one UnionDisplayer per entry. It then resets the panel scroll and relays
 * out the table. ApplyUnion toggles one union's application, and Awake exposes the instance
 * through singleTon.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class UnionData
{
	public string id;
	public int level;
	public string name;
	public string info;
	public int numberCount;
	public int numberCountMax;
	public int rank;
	public bool applied;
	public int totalBattleRank;
	public string cheifName;
		  
	/// <summary>
	/// The key of the entry is passed in as _id. A missing or non-numeric field makes int.Parse
	/// throw.
	/// </summary>
	public virtual void Import(string _id, Hashtable data)
	{
		
		id = _id;
		
		level = int.Parse(data["glv"] as string);
		name = data["name"] as string;
		info = data["ad"] as string;	
		// "mbers" holds the current member count first and the maximum second.
		numberCount = int.Parse((data["mbers"] as Array)[0] as string);
		numberCountMax = int.Parse((data["mbers"] as Array)[1] as string);	
		rank = int.Parse(data["rank"] as string);	
		totalBattleRank = int.Parse(data["all_power"] as string);	
		cheifName = data["nickname"] as string;	
		
		// Any value containing "true" counts as applied. A missing value throws here.
		if((data["applied"] as string).Contains("true"))
			applied = true;
		else
			applied = false;	

	}
}

public class UnionSearchManager : MonoBehaviour {

	
	[System.NonSerialized]
	public static UnionSearchManager singleTon;

	public List<UnionData> unionList = new List<UnionData>();
	public UIInput myInput;
	public Transform UnionSearchRoot;
	public UITable UnionSearchRootTable;
	public UIPanel UnionSearchPanel;
	public Vector3 UnionSearchPanelPosition;
	public UnionDisplayer UnionSearchPrefab;
	private int i;
	
	// Initialization
	public virtual void  Awake (){
		singleTon = this;
	}
	
	public virtual void  Start (){
		UnionSearchPanelPosition = UnionSearchPanel.transform.localPosition;
		StartCoroutine(Search());
	}

	public virtual void  Update (){
	}
		
	public IEnumerator Search()
	{
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		unionList.Clear();
		
		// Old rows are removed before the request, so a failed search leaves the list empty
		// instead of stale.
		foreach(Transform child in UnionSearchRoot)
		{
			Destroy(child.gameObject);
		}
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
				
		if(!string.IsNullOrEmpty(myInput.text))
			form.AddField("keyword", myInput.text);
		// Only page 0 is requested.
		form.AddField("page", 0);
			
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/search/", form, resultHash, true));
		
		if(resultHash.isValid)
		{
			foreach(DictionaryEntry de in (resultHash.hash["infos"] as Hashtable))
			{
				
				UnionData newUnion = new UnionData();
				newUnion.Import(de.Key as string, de.Value as Hashtable);
				unionList.Add(newUnion);
			}
		}
		
		// This also runs after an invalid response; with no entries, no rows are built.
		for(i=0;i<unionList.Count;i++)
		{
			
			UnionDisplayer newUnionDisplay = Instantiate(UnionSearchPrefab) as UnionDisplayer;
			
			// Parenting under the root lets UnionSearchRootTable.Reposition lay the rows out.
			newUnionDisplay.transform.parent = UnionSearchRoot;
			newUnionDisplay.Inti(unionList[i]);
			newUnionDisplay.gameObject.SetActive(true);		
		}
		
		// Restoring the saved position and zeroing the clip's x and y returns the list to its
		// starting scroll.
		UnionSearchPanel.transform.localPosition = UnionSearchPanelPosition;
		Vector4 clip = UnionSearchPanel.clipRange;
		clip.y = clip.x = 0;
		UnionSearchPanel.clipRange = clip;
		
		UnionSearchRootTable.Reposition();
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
	}
	public IEnumerator ApplyUnion(UnionData data)
	{
		// A positive join cooldown shows a notice and sends nothing.
		if(PlayerUnionData.singleTon.playerUnionJoinCD>0)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty , LocLang.GetLocString("Union_JoinCd"), "OK");		
			yield break;
		}
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();

		form.AddField("gid", data.id);

		// The current applied flag picks the endpoint: cancel if already applied, apply otherwise.
		if(data.applied)
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/cancel/", form, resultHash, true));
		else
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/apply/", form, resultHash, true));
			
		// The flag flips only on a valid response, so it keeps matching the server after a
		// failure.
		if(resultHash.isValid)
			data.applied = !data.applied;
		
	}
}
