/*
 * Rebuilds a row of textured tags under this object from a list of textures. It destroys the
 * previous tags first, then creates one tag per texture and spaces them tagOffset apart.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UnitTagDisplayer : MonoBehaviour 
{
	public bool isReverse=true;
	public bool resetRotation=false;
	public Vector3 tagOffset=new Vector3(0,30,0);
	public List<GameObject> tagList=new List<GameObject>();
	[System.NonSerialized]
	public static int i;
	
	public void Start () 
	{
		
	}
	public void Display ( List<Texture2D> list )
	{
		// Walks the list backwards and destroys each tag's material along with the tag, because
		// every tag is given its own new Material below.
		for(i=tagList.Count-1;i>=0;i--)
		{
			if(tagList[i])
			{
				UITexture oldTex=tagList[i].GetComponent<UITexture>();
				if(oldTex!=null && oldTex.material!=null)
					Destroy(oldTex.material);
				Destroy(tagList[i]);
			}
		}
		tagList.Clear();
		if(list!=null && list.Count>0)
		{
			// Reverse changes the caller's list in place, not a copy.
			if(isReverse)
				list.Reverse();
			for(i=0;i<list.Count;i++)
			{
				Transform newTag=new GameObject("NewTag").transform;
				tagList.Add(newTag.gameObject);
				newTag.parent=transform;
				if(resetRotation)
					newTag.localEulerAngles=Vector3.zero;
				// Example: with the default offset (0,30,0), the third tag (i=2) sits at (0,60,0).
				newTag.localPosition=Vector3.zero+tagOffset*i;
				newTag.localScale=new Vector3(25,25,0);
				newTag.gameObject.layer=gameObject.layer;
				
				var tempWidget=(UITexture)newTag.gameObject.AddComponent("UITexture");
				tempWidget.material=new Material(Shader.Find("Unlit/Transparent Colored"));
				tempWidget.mainTexture=list[i];
			}
		}
	}
	
}
