/*
 * Runs in edit mode too. Setting needChange rebuilds manager.myCamps from manager.myLessons once
 * and then clears the flag. Each lesson gets its list position as myIndexNum, and lessons sharing
 * a myBelongCamp key are grouped into one TurtCampain in list order. The first lesson of each
 * group becomes its starter and supplies the group's myStartLevel.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode()]
public class TurtToCampain : MonoBehaviour
{
	public TurtManager manager;
	public bool needChange;
	
	public TurtToCampain () {}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (needChange)
		{
			needChange = false;
			manager.myCamps.Clear();
			int i = 0;
			foreach (TurtLesson lesson in manager.myLessons)
			{
				lesson.myIndexNum = i;
				i++;
				// Lessons with no key are still numbered but join no group.
				if (!string.IsNullOrEmpty(lesson.myBelongCamp))
				{
					bool caredFinded = false;
					foreach (TurtCampain camp in manager.myCamps)
					{
						if (camp.myKey == lesson.myBelongCamp)
						{
							camp.myTurtLessons.Add(lesson);
							lesson.isCampStater = false;
							caredFinded = true;
							break;
						}
					}
					if (!caredFinded)
					{
						TurtCampain newCamp = new TurtCampain();
						newCamp.myKey = lesson.myBelongCamp;
						newCamp.myStartLevel = lesson.myStartLevel;
						newCamp.myTurtLessons.Add(lesson);
						newCamp.prossesingAsComplete = true;
						lesson.isCampStater = true;
						manager.myCamps.Add(newCamp);
					}
				}
			}
		}
	}
}
