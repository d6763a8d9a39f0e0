/*
 * Hosts the activities screen. Static fields hold activity data set elsewhere, and the tabs in
 * TopTextureGameObject are shown according to that data. On start, the first active child named
 * "a" to "d" is clicked. Each ItemSelectOnClick sets itemSelectNum, which Update uses to enlarge
 * and highlight the selected tab, and starts SelcetLoadPrefab to swap in the content prefab.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class HappeningsManager : MonoBehaviour
{
	[NonSerialized]
	public static HappeningsManager singleTon;
	[NonSerialized]
	public static string acc_consume_time;
	[NonSerialized]
	public static Hashtable consume_award;
	[NonSerialized]
	public static Hashtable consume_actv;
	[NonSerialized]
	public static string actv_list;
	public GameObject[] TopTextureGameObject;
	public GameObject[] TopTexture;
	public GameObject[] TopTextureLight;
	public Transform PrefabParentGameObject;
	public string itemSelectPart;
	public string[] forOpenItemStr;
	public int itemSelectNum;
	public Transform texGameObjectFather;
	public string[] consumeDayTime;
	public HappeningsManager()
	{
		itemSelectPart = "bc";
		forOpenItemStr = new string[] { "a", "b", "c", "d" };
	}

	public virtual void Awake()
	{
		if (!(bool)singleTon)
		{
			singleTon = this;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Hides the shared header while this screen exists; OnDestroy shows it again.
		StaticUIManager.singleTon.SetHeadActive(false);
	}

	public virtual void Start()
	{
		var visible = (bool)true;
		if (!string.IsNullOrEmpty(actv_list))
		{
			// Tabs are named and shown in list order, up to whichever is shorter, the tab array or
			// the list.
			string[] actvTagList = actv_list.Split(",".ToCharArray());
			for (int i = 0; i < Mathf.Min(TopTextureGameObject.Length, actvTagList.Length); i++)
			{
				TopTextureGameObject[i].name = actvTagList[i];
				TopTextureGameObject[i].SetActive(true);
			}
		}
		// These toggles run after the list, so indexes 3 and 0 follow the limited gift and the
		// consume activity data regardless of actv_list.
		if ((object)LimitedAwardManager.Limited_lmt_gift != null)
		{
			TopTextureGameObject[3].SetActive(true);
		}
		else
		{
			TopTextureGameObject[3].SetActive(false);
		}
		if ((object)consume_actv != null)
		{
			TopTextureGameObject[0].SetActive(true);
		}
		else
		{
			TopTextureGameObject[0].SetActive(false);
		}
		// The search follows forOpenItemStr order, so "a" wins when it is active, and the return
		// opens exactly one item.
		for (int j = 0; j < forOpenItemStr.Length; j++)
		{
			foreach (Transform child in texGameObjectFather)
			{
				if (child.gameObject.name == forOpenItemStr[j] && child.gameObject.active == visible)
				{
					ItemSelectOnClick itemSelectOnClick = null;
					itemSelectOnClick = (ItemSelectOnClick)child.gameObject.GetComponent("ItemSelectOnClick");
					itemSelectOnClick.OnClick();
					return;
				}
			}
		}
	}

	public virtual void Update()
	{
		// TopTexture and TopTextureLight must have at least as many entries as
		// TopTextureGameObject.
		for (int i = 0; i < TopTextureGameObject.Length; i++)
		{
			if (i == itemSelectNum)
			{
				TopTexture[i].gameObject.transform.localScale = new Vector3(82, 82, 82);
				TopTextureLight[i].SetActive(true);
			}
			else
			{
				TopTexture[i].gameObject.transform.localScale = new Vector3(75, 75, 75);
				TopTextureLight[i].SetActive(false);
			}
		}
	}

	public virtual IEnumerator SelcetLoadPrefab(string nameStr)
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		foreach (Transform child in PrefabParentGameObject)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// Yields a frame so the destroyed children are gone before the new prefab is parented.
		yield return null;
		GameObject inScreenPrefab = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Happenings/" + nameStr, typeof(GameObject)));
		inScreenPrefab.SetActive(true);
		inScreenPrefab.gameObject.transform.parent = PrefabParentGameObject;
		yield return null;
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void OnDestroy()
	{
		StaticUIManager.singleTon.SetHeadActive(true);
	}
}
