/*
 * Starts totalFire concurrent HTTP requests at startup and counts the successes and the errors,
 * showing the elapsed time and both counts every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class wwwTestTurbo : MonoBehaviour {
	
	public int returnCount;
	
	public int errCount;
	
	public GUIText outPut;
	
	public float startTime;
	
	public float lastReturnTime;
	
	public int totalFire = 50;
	// Use this for initialization
	public virtual void Start () {
		for (int i = 0; i < totalFire; i++)
		{
			StartCoroutine(TurboFire());
		} 
		startTime = Time.time;
	}
	
	public virtual void Update(){
		outPut.text = "时间经过了"+Time.time.ToString("f1")+"秒，共返回数据"+returnCount+"个\n发生错误"+errCount+"个";
	}
	
	public virtual IEnumerator TurboFire(){
		// Both branches end the coroutine, so each coroutine sends one request; lastReturnTime
		// ends up as the time since startTime of the latest success.
		while(true)
		{
			WWW w= new WWW("http://203.0.113.14:8000/sys/stat/");
			
			yield return w;
			
			if (!string.IsNullOrEmpty(w.error))
			{
				errCount++;
				yield break;
			}
			else
			{
				returnCount++;
				lastReturnTime = Time.time - startTime;
				yield break;
			}
		}
	}
}
