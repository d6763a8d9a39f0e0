/*
 * Keeps a single manager instance and builds the limited-offer list. On Start it turns the static
 * Limited_limitgift table into LimitedAward records and spawns one LimitedAwardDisplayer per
 * record under limitedAwardRoot. The static fields are filled elsewhere before Start runs; a null
 * Limited_time makes InitIconAndButton throw. TempAwardDatas keeps per-gift purchase counts across
 * rebuilds until ClearTemp empties it.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections.Generic;
using System;

[Serializable]
public class LimitedAwardManager : MonoBehaviour
{
	[NonSerialized]
	public static LimitedAwardManager singleTon;
	[NonSerialized]
	public static string Limited_time;
	[NonSerialized]
	public static Hashtable Limited_limitgift;
	[NonSerialized]
	public static Hashtable Limited_lmt_gift;
	public List<LimitedAward> LimitedAwardDatas = new List<LimitedAward>();
	public Vector3 limitedAwardPanelPosition;
	public Transform limitedAwardRoot;
	public UITable limitedAwardTable;
	public UIPanel limitedAwardPanel;
	public LimitedAwardDisplayer limitedAwardPrefab;
	public UILabel timeLable;
	public UILabel mainMesLable;
	[NonSerialized]
	public static Dictionary<string, int> TempAwardDatas = new Dictionary<string, int>();

	public virtual void Awake()
	{
		// A second instance destroys its own GameObject, leaving the first one as singleTon.
		if (!((UnityEngine.Object) (singleTon)))
			singleTon = this;
		else
			Destroy(this.gameObject);
	}
	
	public virtual void Start()
	{
		// Remembers the panel's starting position so each rebuild can scroll the list back to it.
		limitedAwardPanelPosition = limitedAwardPanel.transform.localPosition;
		this.InitIconAndButton();
	}
	
	public static void ClearTemp()
	{
		TempAwardDatas.Clear();
	}
	
	public virtual void InitIconAndButton()
	{
		mainMesLable.text = LocLang.GetLocString("LimitedAward_mainText");
		// Replaces "-" with "." and then "/" with "-", so "a-b/c" becomes "a.b-c". The order
		// matters: in reverse, the new dashes would also turn into dots.
		timeLable.text = LocLang.GetLocString("ConsumeAward_time") + " " + Limited_time.Replace("-", ".").Replace("/", "-");
		// Cleared first, so calling this again rebuilds the list instead of adding duplicates.
		LimitedAwardDatas.Clear();
		if (Limited_limitgift != null)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Limited_limitgift);
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				LimitedAward limitedAward = new LimitedAward();
				limitedAward.LimitedAwardNew(dictionaryEntry.Key as string, dictionaryEntry.Value as Hashtable);
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				LimitedAwardDatas.Add(limitedAward);
			}
		}
		StartCoroutine(LimitedAwardList());
	}
	
	public virtual IEnumerator LimitedAwardList()
	{
		LimitedAwardDisplayer newDisplay = null;
		// Old rows are destroyed first. Destroy only takes effect at the end of the frame, so the
		// yield lets them disappear before new rows are added and the table is repositioned.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(limitedAwardRoot);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform)) current = RuntimeServices.Coerce(current, typeof(Transform));
			Transform child = (Transform)current;
			Destroy(child.gameObject);
			UnityRuntimeServices.Update(enumerator, child);
		}
		yield return null;
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(LimitedAwardDatas);
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is LimitedAward)) current2 = RuntimeServices.Coerce(current2, typeof(LimitedAward));
			LimitedAward Data = (LimitedAward)current2;
			newDisplay = Instantiate(limitedAwardPrefab) as LimitedAwardDisplayer;
			newDisplay.transform.parent = limitedAwardRoot;
			newDisplay.Init(Data);
			UnityRuntimeServices.Update(enumerator2, Data);
			newDisplay.gameObject.SetActive(true);
		}
		// Resets the panel position and the clip offset to zero so that scrolling starts from the
		// top, then Reposition lays the new rows out.
		limitedAwardPanel.transform.localPosition = limitedAwardPanelPosition;
		Vector4 clipRange = limitedAwardPanel.clipRange;
		clipRange.y = 0;
		limitedAwardPanel.clipRange = clipRange;
		clipRange = limitedAwardPanel.clipRange;
		clipRange.x = 0;
		limitedAwardPanel.clipRange = clipRange;
		limitedAwardTable.Reposition();
	}
}
