/*
 * Builds the help page from a HelpClass's item list. A clicked HelpClass, or HelpManager's own
 * defaultClass at start, is passed to RefleshClass on the shared instance. RefleshClass clears the
 * table's active rows, waits a frame, clones the picture or text template for each item in order,
 * then re-lays out the table and panel.
 */
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class HelpItem
{
	public Texture myPic;

	public string myString;

	public float myPicYScale;
}

[System.Serializable]
public class HelpClass : MonoBehaviour
{
	public HelpItem[] myItems;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnClick()
	{
		// Needs HelpManager.Start to have set singleTon first; the coroutine runs on this
		// HelpClass, so it stops if this object is disabled or destroyed.
		StartCoroutine(HelpManager.singleTon.RefleshClass(this));
	}

	public virtual void Main()
	{
	}
}

[System.Serializable]
public class HelpManager : MonoBehaviour
{
	public static HelpManager singleTon;

	public Transform textPrefab;

	public UITexture picPrefab;

	public UITable myTable;

	public UIDraggablePanel myPanel;

	public HelpClass defaultClass;

	public static int i;

	public virtual void Start()
	{
		// The first HelpManager to start keeps the shared slot; later ones still render their own
		// defaultClass.
		if (!singleTon)
		{
			singleTon = this;
		}

		StartCoroutine(RefleshClass(defaultClass));
	}

	public virtual IEnumerator RefleshClass(HelpClass helpClass)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(myTable.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			Transform child = (Transform)current;
			// Only active children are removed; clones are activated below, so the next refresh
			// deletes them while inactive children stay.
			if (child.gameObject.activeSelf)
			{
				Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(enumerator, child);
			}
		}

		// Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
		// rows out of the Reposition below.
		yield return null;
		for (i = 0; i < helpClass.myItems.Length; i++)
		{
			if ((bool)helpClass.myItems[i].myPic)
			{
				UITexture newpPicPrefab = (UITexture)Object.Instantiate(picPrefab);
				newpPicPrefab.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
				newpPicPrefab.material.mainTexture = helpClass.myItems[i].myPic;
				newpPicPrefab.transform.parent = picPrefab.transform.parent;
				newpPicPrefab.transform.localPosition = picPrefab.transform.localPosition;
				newpPicPrefab.transform.localScale = picPrefab.transform.localScale;
				if (helpClass.myItems[i].myPicYScale != 0f)
				{
					// The factor multiplies the x scale: a template width of 400 with factor 0.5
					// gives a height of 200.
					float num = newpPicPrefab.transform.localScale.x * helpClass.myItems[i].myPicYScale;
					Vector3 localScale = newpPicPrefab.transform.localScale;
					localScale.y = num;
					newpPicPrefab.transform.localScale = localScale;
				}

				newpPicPrefab.gameObject.SetActive(true);
				// Zero-padded names like 007 sort alphabetically in item order for up to 1000
				// items.
				newpPicPrefab.gameObject.name = string.Empty + i.ToString("000");
			}
			else
			{
				// Text between 【 and 】 gets NGUI colour tags, so 【Tip】 becomes [ffff00]【Tip】[-]
				// and shows in yellow.
				Transform newTextPrefab = (Transform)Object.Instantiate(textPrefab);
				((UILabel)newTextPrefab.GetChild(0).GetComponent(typeof(UILabel))).text =
					helpClass.myItems[i].myString.Replace("【", "[ffff00]【").Replace("】", "】[-]");
				newTextPrefab.transform.parent = textPrefab.transform.parent;
				newTextPrefab.transform.localPosition = textPrefab.transform.localPosition;
				newTextPrefab.transform.localScale = textPrefab.transform.localScale;
				newTextPrefab.gameObject.SetActive(true);
				newTextPrefab.gameObject.name = string.Empty + i.ToString("000");
			}
		}

		myTable.Reposition();
		myPanel.ResetPosition();
	}

	public virtual void Main()
	{
	}
}
