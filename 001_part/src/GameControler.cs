/*
 * Each frame turns input into one touchpoint and touchphase: the mouse on desktop, touches on
 * Android or iPhone. It refreshes the skill cooldown masks and labels from SupportManager and
 * copies the PlayerDragger drag into touchPadDir. Skill taps either shorten a cooldown or use the
 * skill and spawn a support through GameManager. TweenButtons and TweenMessageReceived swap the
 * build and skill button panels in steps tracked by couldReceiveTweenMessage. Helper methods test
 * whether touchpoint lies inside a GUI rect and give its offset from the rect centre.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameControler : MonoBehaviour
{
	public GameControler()
	{
		// Starts true, so the first TweenButtons hides the build panel and shows the skill panel.
		buttonIsBuilding = true;
	}
	
	public virtual void Awake()
	{
		singleTon = this;
		controlPhase = 0;
		// notonmob picks the input path in Update: touches only on these two platforms, mouse
		// emulation everywhere else.
		if( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			notonmob = false;
		}
		else
		{
			notonmob = true;
		}
	}

	public virtual IEnumerator Start()
	{
		// Waits one frame before reading supportLevel; a skill at level 0 gets the placeholder
		// icon.
		yield return null;
		i = 0;
		while( i < playerSkillIcon.Length )
		{
			if( SupportManager.singleTon.supportLevel[i] == 0 )
			{
				playerSkillIcon[i].spriteName = "icon_jineng7";
			}
			i++;
		}
	}
	
	public virtual void Update()
	{
		screenDragging = false;
		if( notonmob )
		{
			touchpoint = Input.mousePosition;
			// Canceled stands for "no input": if the button is not held, pressed or released this
			// frame, dealcontrol is skipped.
			touchphase = TouchPhase.Canceled;
			if( Input.GetMouseButton(0) )
			{
				if( touchpoint == lasttouchpoint )
				{
					touchphase = TouchPhase.Stationary;
				}
				else
				{
					touchphase = TouchPhase.Moved;
				}
			}
			// Checked after the held test so that a press frame reports Began and a release frame
			// reports Ended, whatever the held test set.
			if( Input.GetMouseButtonDown(0) )
			{
				touchphase = TouchPhase.Began;
			}
			if( Input.GetMouseButtonUp(0) )
			{
				touchphase = TouchPhase.Ended;
			}
			if( touchphase != TouchPhase.Canceled )
			{
				dealcontrol();
			}
			lasttouchpoint = touchpoint;
		}
		else
		{
			if( Input.touchCount > 0 )
			{
				if( singleTouch )
				{
					touchpoint = Input.touches[0].position;
					touchphase = Input.touches[0].phase;
					dealcontrol();
					lasttouchpoint = touchpoint;
				}
				else
				{
					// With several touches, each one runs dealcontrol in turn, so touchpoint and
					// touchphase end up holding the last touch, and lasttouchpoint is not updated.
					i = 0;
					while( i < Extensions.get_length(Input.touches) )
					{
						touchpoint = Input.touches[i].position;
						touchphase = Input.touches[i].phase;
						dealcontrol();
						i++;
					}
				}
			}
		}
		i = 0;
		while( i < playerSkillMask.Length )
		{
			// The result's z is the cooldown fill ratio and its y the seconds left, which
			// SecondToString formats.
			tempVector3 = SupportManager.singleTon.GetSkillCD(i);
			playerSkillMask[i].fillAmount = tempVector3.z;
			if( SupportManager.singleTon.supportLevel[i] == 0 )
			{
				skillCdLabel[i].text = string.Empty;
				skillCdTip[i].enabled = false;
			}
			else
			{
				skillCdLabel[i].text = SecondToString(tempVector3.y);
				// The tip shows only while seconds remain, because SecondToString returns empty
				// for 0 or less.
				skillCdTip[i].enabled = skillCdLabel[i].text != string.Empty;
			}
			i++;
		}
		if( PlayerDragger.singleTon )
		{
			touchPadDir = new Vector3(0, 0, 0);
			touchPadDir = PlayerDragger.singleTon.totalDraggingDistance;
			foo = touchPadDir.z;
			// Swaps y and z so a screen drag maps onto the ground plane, e.g. (3,5,0) becomes
			// (3,0,5).
			touchPadDir.z = touchPadDir.y;
			touchPadDir.y = foo;
			// Numpad steering works only in the Windows editor or player and the Linux player.
			// Later keys win, so holding 1 and 9 gives (1,0,1).
			if( !(Application.platform == RuntimePlatform.WindowsEditor) && !(Application.platform == RuntimePlatform.WindowsPlayer) && !(Application.platform == RuntimePlatform.LinuxPlayer) )
			{
				return;
			}
			if( Input.GetKey(KeyCode.Keypad1) )
			{
				touchPadDir = new Vector3(-1, 0, -1);
			}
			if( Input.GetKey(KeyCode.Keypad2) )
			{
				touchPadDir = new Vector3(0, 0, -1);
			}
			if( Input.GetKey(KeyCode.Keypad3) )
			{
				touchPadDir = new Vector3(1, 0, -1);
			}
			if( Input.GetKey(KeyCode.Keypad4) )
			{
				touchPadDir = new Vector3(-1, 0, 0);
			}
			if( Input.GetKey(KeyCode.Keypad6) )
			{
				touchPadDir = new Vector3(1, 0, 0);
			}
			if( Input.GetKey(KeyCode.Keypad7) )
			{
				touchPadDir = new Vector3(-1, 0, 1);
			}
			if( Input.GetKey(KeyCode.Keypad8) )
			{
				touchPadDir = new Vector3(0, 0, 1);
			}
			if( Input.GetKey(KeyCode.Keypad9) )
			{
				touchPadDir = new Vector3(1, 0, 1);
			}
		}
	}
	
	public virtual string SecondToString(float secs)
	{
		return ((secs <= 0f) ? string.Empty : GlobalFormulaForEquipSystem.floatToTime(secs));
	}

	public virtual void dealcontrol()
	{
		// Began maps to 1, Moved and Stationary both to 2, Ended to 3, and any other phase to 0.
		touchphasetoint = 0;
		if( touchphase == TouchPhase.Began )
		{
			touchphasetoint = 1;
		}
		else
		{
			if( touchphase == TouchPhase.Moved )
			{
				touchphasetoint = 2;
			}
			else
			{
				if( touchphase == TouchPhase.Stationary )
				{
					touchphasetoint = 2;
				}
				else
				{
					if( touchphase == TouchPhase.Ended )
					{
						touchphasetoint = 3;
					}
				}
			}
		}
	}
	
	public virtual void TweenButtons()
	{
		// Ignores the call while a swap is under way, which is any nonzero state.
		if( couldReceiveTweenMessage != 0 )
		{
			return;
		}
		// State 1 means the outgoing panel is playing and the next message will bring in the other
		// panel.
		couldReceiveTweenMessage = 1;
		if( buttonIsBuilding )
		{
			buildButtons.BroadcastMessage("Play", false, SendMessageOptions.DontRequireReceiver);
			buttonMisc.SetActive(false);
		}
		else
		{
			skillButtons.BroadcastMessage("Play", false, SendMessageOptions.DontRequireReceiver);
			buttonMisc.SetActive(false);
		}
	}
	
	/// <summary>
	/// Calls in state 0 are ignored. State 1 activates the incoming panel, plays it with true and
	/// goes to state 2. State 2 flips buttonIsBuilding, shows buttonMisc again and returns to 0.
	/// </summary>
	public virtual void TweenMessageReceived()
	{
		if( couldReceiveTweenMessage == 0 )
		{
			return;
		}
		if( couldReceiveTweenMessage == 1 )
		{
			if( buttonIsBuilding )
			{
				buildButtons.SetActive(false);
				skillButtons.SetActive(true);
				skillButtons.BroadcastMessage("Play", true, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				skillButtons.SetActive(false);
				buildButtons.SetActive(true);
				buildButtons.BroadcastMessage("Play", true, SendMessageOptions.DontRequireReceiver);
			}
			couldReceiveTweenMessage = 2;
		}
		else if( couldReceiveTweenMessage == 2 )
		{
			buttonIsBuilding = !buttonIsBuilding;
			buttonMisc.SetActive(true);
			couldReceiveTweenMessage = 0;
		}
		// Any accepted message cancels a pending tap-targeted skill.
		readyForReleaseSkill = false;
	}
	
	public virtual void PlayerTapBuildButton(int index)
	{
		player.BuildUnit(index);
	}
	
	public virtual void PlayerTapSkillButton(int index)
	{
		if( SupportManager.singleTon.supportLevel[index] == 0 )
		{
			return;
		}
		Vector3 skillCD = SupportManager.singleTon.GetSkillCD(index);
		float cooldownRatio = skillCD.z;
		// A positive fill ratio means the skill is still cooling, so the tap goes to
		// TryCoolDownASkill and the skill is not used.
		if( cooldownRatio > 0 )
		{
			SupportManager.singleTon.TryCoolDownASkill(index);
		}
		else
		{
			StartCoroutine_Auto(SupportManager.singleTon.UseSkill(index));
			// Skill 3 spawns no support and sets GameManager.freeUnit from its power instead.
			// Other skills spawn at SearchBestSupportPos, called with the negation of isBuff.
			if( index == 3 )
			{
				GameManager.singleTon.freeUnit = SupportManager.singleTon.GetPower(3);
			}
			else
			{
				GameManager.singleTon.CreatSupport(index, GameManager.singleTon.SearchBestSupportPos(!SupportManager.singleTon.supportDatas[index].isBuff));
			}
		}
	}
	
	public virtual void TapReceive(Vector3 pos)
	{
		// Acts only when a skill is armed, then releases it at the tapped position and disarms it.
		if( readyForReleaseSkill )
		{
			StartCoroutine_Auto(SupportManager.singleTon.UseSkill(readyForReleaseSkillIndex));
			GameManager.singleTon.CreatSupport(readyForReleaseSkillIndex, pos);
			readyForReleaseSkill = false;
		}
	}
	
	public virtual bool isingui(GUIElement guitransform)
	{
		temprect = guitransform.GetScreenRect();
		return RuntimeServices.ToBool(temprect.Contains(touchpoint));
	}
	
	public virtual bool isinguirect(Rect guirect)
	{
		return RuntimeServices.ToBool(guirect.Contains(touchpoint));
	}
	
	public virtual Vector3 isinguiwithpos(GUIElement guitransform)
	{
		temprect = guitransform.GetScreenRect();
		if( !temprect.Contains(touchpoint) )
		{
			return Vector3.zero;
		}
		// Gives the rect centre minus the touch, e.g. for rect (0,0,100,50) and a touch at (30,10)
		// it returns (20,15,0). A touch outside the rect gives zero.
		return new Vector3((temprect.x + (temprect.width / 2)) - touchpoint.x, (temprect.y + (temprect.height / 2)) - touchpoint.y, 0f);
	}
	
	public virtual Vector3 isinguirectwithpos(Rect guirect)
	{
		if( !guirect.Contains(touchpoint) )
		{
			return Vector3.zero;
		}
		return new Vector3((guirect.x + (guirect.width / 2)) - touchpoint.x, (guirect.y + (guirect.height / 2)) - touchpoint.y, 0f);
	}
	
	public virtual Vector3 inguipos(Rect guirect)
	{
		// Same offset as isinguirectwithpos, but with no containment test.
		return new Vector3((guirect.x + (guirect.width / 2)) - touchpoint.x, (guirect.y + (guirect.height / 2)) - touchpoint.y, 0f);
	}
	
	[NonSerialized]
	public static GameControler singleTon;
	
	public Player player;
	
	public bool singleTouch;
	
	public int controlPhase;
	
	public bool notonmob;
	
	public Vector2 touchpoint;
	
	public Vector2 lasttouchpoint;
	
	public TouchPhase touchphase;
	
	public int lasttouchcount;
	
	public bool didntmove;
	
	public bool lasttouchongui;
	
	public int touchphasetoint;
	
	public bool readyForReleaseSkill;
	
	public int readyForReleaseSkillIndex;
	
	public GUITexture screenMoveZone;
	
	public bool lastFrameInScreenMoveZone;
	
	public float screenMoveDis;
	
	public bool screenDragging;
	
	public GameObject[] buildButtonMash;
	
	public UIFilledSprite[] buildProgressMask;
	
	public UILabel[] unitPriceLabel;
	
	public UILabel[] unitCountLabel;
	
	public UILabel playerTotalResourceLabel;
	
	public LabelColorFlash[] unitLabelFlasher;
	
	public LabelColorFlash[] skillLabelFlasher;
	
	public UILabel[] skillCdLabel;
	
	public UITexture[] skillCdTip;
	
	public bool buttonIsBuilding;
	
	public int couldReceiveTweenMessage;
	
	public GameObject buildButtons;
	
	public GameObject skillButtons;
	
	public GameObject buttonMisc;
	
	[NonSerialized]
	public static string CSReady = "{l}";
	
	public UISprite[] playerSkillIcon;
	
	public GameObject[] playerSkillIconGo;
	
	public UIFilledSprite[] playerSkillMask;
	
	public Vector3 touchPadDir;
	
	public Transform playerLeftBorder;
	
	public Transform playerRightBorder;
	
	/// <summary>
	/// A shared field counter; each loop in Start and Update resets it to 0 before use.
	/// </summary>
	private int i;
	
	private float foo;
	
	private Rect temprect;
	
	private Vector3 tempVector3;
}
