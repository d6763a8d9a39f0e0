/*
 * Arranges picShu copies of item in rows of four under uipanel. It sizes the label, button,
 * background and clip area to the row count. Start calls LineShu, which computes the row count,
 * then calls lableButtonPos1 and paiLie. Five or more rows get a fixed frame and an active drag
 * collider.
 */
using UnityEngine;

[System.Serializable]
public class testJS : MonoBehaviour {
	public int picShu;
	public GameObject item;
	public GameObject drgCollider;
	public Transform lablePos;
	public Transform buttonPos;
	public Transform BJPos;
	public UIPanel uipanel;
	public float width;
	public float hight;
	public float lineHight;
	public float line;
	public int yuShu;
	public testJS()
	{
		// Column spacing defaults to 80, giving x positions -120, -40, 40 and 120.
		width = 80.0f;
		lineHight = 80.0f;
	}
	
	public virtual void Start () {
		LineShu((float)picShu);
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void paiLie (float line){
		// hight is the top row's y, which centres up to four rows spaced 80 apart; three rows give
		// 80, 0 and -80.
		hight = 40*(Mathf.Min(4,line)-1);
		// Rows run from the top (i == line) down to the bottom (i == 1); the top row holds four
		// items unless it is the only row.
		for(int i=(int)line;i>0;i--)
		{
			
			if(i == line)
			{
				
				if(i==1)
				{
					// A single row holds all picShu items; with more than four, they continue past
					// x = 120.
					for(int j=0;j<picShu;j++)
					{
						GameObject instance = (GameObject)Instantiate(item);				
		                instance.transform.parent = uipanel.transform;
		                instance.transform.localScale = new Vector3(1,1,1);
		                instance.transform.localPosition = new Vector3(-120.0f+ j*width,0,0);
					}
				}
				else
				{
					for(int j=0;j<4;j++)
					{
						GameObject instance = (GameObject)Instantiate(item);				
		                instance.transform.parent = uipanel.transform;
		                instance.transform.localScale = new Vector3(1,1,1);
		                instance.transform.localPosition = new Vector3(-120.0f + j*width,hight,0);
					}
			    }
			}
			else
			{
				if(i==1)
				{
					// The bottom row holds the remainder: picShu 10 gives 2 items, and an exact
					// multiple of four gives a full row.
					if(picShu%4==0)
						yuShu=4;
					else
						yuShu=picShu % 4;
					for(int j=0;j<yuShu;j++)
					{
						GameObject instance = (GameObject)Instantiate(item);				
		                instance.transform.parent = uipanel.transform;
		                instance.transform.localScale = new Vector3(1,1,1);
		                instance.transform.localPosition = new Vector3(-120.0f + j*width,hight-(line-1)*80,0);
					}
				}
				else
				{
					for(int j=0;j<4;j++)
					{
						GameObject instance = (GameObject)Instantiate(item);				
		                instance.transform.parent = uipanel.transform;
		                instance.transform.localScale = new Vector3(1,1,1);
		                instance.transform.localPosition = new Vector3(-120.0f + j*width,hight-(i-1)*80,0);
					}
				}
			}
		}
	}	
	
	public virtual void LineShu (float count){
		// For example, picShu 10 gives ceil(2.5) = 3 rows.
		line = Mathf.Ceil(count / 4.0f);
		Debug.Log(line);
		lableButtonPos1(line);
		paiLie(line);
		

	}
	
	public virtual void lableButtonPos1 (float num){
		// Below five rows the frame grows with the row count; three rows give a background height
		// of 550 and a clip height of 255.
		if(num<5)
		{
			lablePos.localPosition = new Vector3(0f,60+num*40,0);
			buttonPos.localPosition = new Vector3(0f,-60+num*-40,0);
			BJPos.localScale = new Vector3(346,250+100*num,1);
			uipanel.clipRange = new Vector4(0,0,320,15+num*80);

		}
		else
		{
			
			// From five rows on, the frame stays at its four-row-like size and the drag collider
			// is switched on.
			drgCollider.SetActive(true);
			lablePos.localPosition = new Vector3(0f,220,0);
			buttonPos.localPosition = new Vector3(0f,-220f,0);
			BJPos.localScale = new Vector3(346,650,1);
			uipanel.clipRange = new Vector4(0,0,320,335);
			
			
		}
	}
}
