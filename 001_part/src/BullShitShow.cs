/*
 * Shows TurtManager's lesson opening lines in myLabel one at a time, in the editor too, with the
 * marker text removed. Setting next moves one line on, and after a lesson's last line it wraps to
 * the first line of the next lesson.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class BullShitShow : MonoBehaviour {
	public TurtManager manager;
	public UILabel myLabel;
	public bool pause;
	
	public string curLessonName;
	public int curLesson;
	public int curBullShit;
	public bool next;
	
	public void Start (){}
	
	public void Update (){
		if( pause )	return;
		
		myLabel.text = manager.myLessons[curLesson].beginBullshit[curBullShit].Replace("Talk sth{l}" , string.Empty);
		
		curLessonName = manager.myLessons[curLesson].myIndex;
		
		
		if( next ){
			curBullShit++;
			if( curBullShit >= manager.myLessons[curLesson].beginBullshit.Length){
				curBullShit = 0;
				curLesson++;
			}
			
			next = false;
		}
		
	}
}
