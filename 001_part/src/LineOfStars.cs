/*
 * Clones the template star count times, spaces the clones offset apart and centred on the
 * template's x, then hides the template.
 */
using UnityEngine;

[System.Serializable]
public class LineOfStars : MonoBehaviour {
	public Transform myStar;
	public float offset;
	
	public  void CreatStar(float count) {
		//0個就不做事
		if(count <=0) {
			return;
		}
		
		for(int i = 0 ; i < count ; i++) {
			Transform star = Instantiate(myStar) as Transform;
			
			star.parent = myStar.parent;
			star.localPosition = myStar.localPosition;
			star.localScale = myStar.localScale;
			star.gameObject.SetActive(true);
			Vector3 starPosition = star.localPosition;
			// With count 3 and offset 10, the clones land at x-10, x and x+10. Each call adds new
			// clones and keeps the earlier ones.
			starPosition.x = star.localPosition.x - ((count -1) * 0.5f *offset - (i * offset));
			star.localPosition = starPosition;
		}
		myStar.gameObject.SetActive(false);
	}
}
