/*
 * Draws one boss event entry from a CurPveEvent. Inti fills the name, finder, damage and cost
 * labels and picks the battle button look. Update keeps the escape countdown current, and the
 * button starts PveEventManager's level selection for this event.
 */
using UnityEngine;

public class PveEventDisplayer : MonoBehaviour
{
	public Transform myTF;
	private CurPveEvent myevent;
	public LevelData myLevel;
	public UILabel nameLabel;
	public UILabel finderLabel;
	public UILabel damageLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UISprite battleButtonSprite;
	public UILabel battleTypeLabel;
	public UILabel addScoreLabel;
	public UILabel myProgressLabel;
	public TurtPosReporter myReporter;

	public Transform[] startBg;
	public GameObject[] stars;
	public UIFilledSprite halfStar;

	public static float foo = 0f;

	/// <summary>
	/// Inti must run before the first Update, because Update reads myevent every frame.
	/// </summary>
	void Update()
	{
		if (myevent.canGetReward)
			leftLabel.text = LocLang.GetLocString("Boss_EscapeIn") + "\n" + LocLang.GetLocString("Boss_Defeated");
		else
			leftLabel.text = LocLang.GetLocString("Boss_EscapeIn") + "\n" + myevent.ReturnTime();
	}
	
	public virtual void Inti ( CurPveEvent level )
	{
		myevent = level;
		myLevel = level.myLevelData;
		nameLabel.text = myLevel.GetLevelName() + " " + LocLang.GetLocString("Boss_Level") + myevent.myLevel;
		finderLabel.text = LocLang.GetLocString("Boss_Finder")  + "\n" + myevent.finderName;
		damageLabel.text = LocLang.GetLocString("Boss_Damage")  + "\n" + myevent.lossRate;
		// The button colour follows the event state: green for a defeated boss whose score can be
		// counted, yellow for a repeat fight and red for a first fight.
		if (myevent.canGetReward)
		{
			costLabel.text = string.Empty;
			battleTypeLabel.text = string.Empty;
			addScoreLabel.text = LocLang.GetLocString("Boss_CountScore");
			battleButtonSprite.spriteName = "bossfight_buttongreen";
		}
		else
		{
			addScoreLabel.text = string.Empty;
			costLabel.text = LocLang.GetLocString("Boss_Cost").Replace("{num}", "" + myLevel.levelEnergyCost);
			if (myevent.isFighted)
			{
				battleTypeLabel.text = LocLang.GetLocString("Boss_FightAgain");
				battleButtonSprite.spriteName = "bossfight_buttonyellow";
			}
			else
			{
				if (myevent.isFinder)
					battleTypeLabel.text = LocLang.GetLocString("Boss_Fight");
				else
					battleTypeLabel.text = LocLang.GetLocString("Boss_FightJoin");
				battleButtonSprite.spriteName = "bossfight_buttonred";
			}
		}
		// Naming the object 999 minus the level makes higher levels sort first by name; level 12
		// becomes "987".
		gameObject.name = (999 - myevent.myLevel).ToString("000");
	}
	
	public virtual void OnClick (  )
	{
	}
	
	public virtual void OnClickBut1 (  )
	{
		// The coroutine runs on this displayer, so it stops if this object is disabled or
		// destroyed.
		StartCoroutine(PveEventManager.singleTon.SelectLevel(myevent));
	}
}
