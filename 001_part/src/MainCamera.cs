/*
 * Moves an orthographic camera along world Z only. During arrangement it copies the preparation
 * camera's Z, and after the battle it restores the base size. Otherwise it follows a support
 * position, the hero or a best-view point, or scrolls by CameraDragger's drag. It then clamps the
 * view between two border transforms and applies zoom shake. Any drag switches following off;
 * StartFollowPlayer switches it on again.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
	[System.NonSerialized] public static MainCamera singleTon;
	[System.NonSerialized] public static Unit hero;
	
	public Transform myTF;
	
	public float lerpSpeed=3;
	public float lerpSpeedForRts=10;
	
	public float maxMoveSpeed=3;
	public float maxMoveSpeedForRts=10;
	
	public Camera myCamera;
	public float myCameraSize;
	public float shakeVaule=0;
	public float shakeFactor=1;
	public float shakeMax=0.2f;
	
	public float heroMoveZ;
	public float lastHeroZ;
	public float camMoveRate;
	
	public Transform camUpBorder;
	public Transform camDownBorder;
	
	public float camUpBorderY;
	public float camDownBorderY;
	
	public float fakeFollowPosition=0;
	
	public float cameraSpringEffect;
	
	public bool followingPlayer=false;
	public Vector3 followingPoint;
	
	private float foo;
	
	public bool lastIsOnUpOfPlayer=false;
	
	private bool tempBoolean;
	private Vector3 tempVector3;
	
	//-----------------
	// modification component
	//-----------------
	public UIRoot adjustUIRoot;
	public float normalUIRootSize;
	
	/// <summary>
	/// The singleton is set first because CameraSetup writes myCameraSize through
	/// MainCamera.singleTon.
	/// </summary>
	public void Awake()
	{
		singleTon=this;	
			
		CameraSetup();		

		fakeFollowPosition=myTF.position.z;
	}
	
	
	// Use this for initialization
	public void Start () 
	{	
		CamBorderSetup();
		
		normalUIRootSize=adjustUIRoot.manualHeight;
		
		if(GlobalOption.gameMode==199)
		{
			lerpSpeed=lerpSpeedForRts;
			maxMoveSpeed=maxMoveSpeedForRts;
		}

	}
	
	// Update is called once per frame
	public void Update () 
	{
		if(GameManager.singleTon.arrangePhase) 
		{
			float camZ=GameManager.singleTon.prparePhaseCameraPos.position.z;
			myTF.position=new Vector3(myTF.position.x,myTF.position.y,camZ);
		}
		else if(GameManager.battleFinish)
		{
			myCamera.orthographicSize=myCameraSize;
			adjustUIRoot.manualHeight=(int)normalUIRootSize;
		}
		else
		{
			if(followingPlayer)
			{
				if(CameraDragger.singleTon.deltaDraggingDistance!=0) followingPlayer=false;
				else if(GlobalOption.gameMode==199)
				{
					// In game mode 199 the camera follows the hero with a -3 Z offset. Without a
					// hero, following stops.
					if(hero) followingPoint=hero.myTF.position+new Vector3(0,0,-3);
					else followingPlayer=false;
				}
				else
				{
					if(GameManager.singleTon.supportPosition!=Vector3.zero)
					{
						followingPoint=GameManager.singleTon.supportPosition+new Vector3(0,0,-3);
					}
					else
					{	
						tempVector3=GameManager.singleTon.SearchBestViewPos(false);
						// A zero vector counts as no result and keeps the previous point.
						if(tempVector3!=Vector3.zero) followingPoint=tempVector3;
					}
				}
			}
			else if(GlobalOption.gameMode==199 && hero)
			{
				// Following resumes whenever the camera crosses the line three units past the
				// hero's Z, in either direction.
				if(myTF.position.z>=hero.myTF.position.z+3) tempBoolean=true;
				else tempBoolean=false;
				
				if(tempBoolean!=lastIsOnUpOfPlayer)
				{
					lastIsOnUpOfPlayer=tempBoolean;
					followingPlayer=true;
				}
				
				if(myTF.position.z>=hero.myTF.position.z+3) lastIsOnUpOfPlayer=true;
				else lastIsOnUpOfPlayer=false;
			}
			
			
			if(GameManager.singleTon.supportPosition!=Vector3.zero)
			{
				// A set support position overrides the other modes with a fivefold lerp toward 2.5
				// units past the follow point.
				float pos=Mathf.Lerp(myTF.position.z, followingPoint.z+2.5f, lerpSpeed*Time.deltaTime*5);
				myTF.position=new Vector3(myTF.position.x,myTF.position.y,pos);
			}
			else if(followingPlayer && GameManager.singleTon.afterGo<=0)
			{
				// Example: lerpSpeed 3 at 0.02 s wants 6% of a 10-unit gap, which is 0.6. With
				// maxMoveSpeed 3 the step is clamped to 0.06.
				foo=Mathf.Lerp(myTF.position.z, followingPoint.z+5, lerpSpeed*Time.deltaTime)-myTF.position.z;
				if(foo>0) foo=Mathf.Min(foo,maxMoveSpeed*Time.deltaTime);
				else foo=Mathf.Max(foo,-maxMoveSpeed*Time.deltaTime);
				
				float pos=myTF.position.z+foo;
				myTF.position=new Vector3(myTF.position.x,myTF.position.y,pos);
			}
			else
			{
				// The pixel drag is scaled by the view height: 540 px on a 1080 px screen with
				// camMoveRate 10 moves Z by -5.
				float foo=myTF.position.z+(CameraDragger.singleTon.deltaDraggingDistance/Screen.height)*camMoveRate*-1;
				
				myTF.position=new Vector3(myTF.position.x,myTF.position.y,foo);
			}
			
			CameraAdjust();
			
			if(shakeVaule>0)
			{
				shakeVaule-=Time.deltaTime;
				if(shakeVaule<=0)
				{
					myCamera.orthographicSize=myCameraSize;
					shakeFactor=1;
				}
				else
				{
					// The orthographic size oscillates with an amplitude equal to the remaining
					// shake time. The base size returns when the shake runs out.
					shakeFactor=1+shakeVaule*Mathf.Sin(Time.time%100*100);
					myCamera.orthographicSize=myCameraSize*shakeFactor;
				}
			}
		}	
	}
	
	public void StartFollowPlayer()
	{
		heroMoveZ=0;
		lastHeroZ=hero.myTF.position.z;
		CameraDragger.singleTon.deltaDraggingDistance=0;
		followingPlayer=true;
	}
	
	public void ShakeIt(float amount, Vector3 pos)
	{
		// The shake is weakened by Z distance measured in camera sizes, so one size away halves
		// it. The total is capped at shakeMax.
		foo=Mathf.Abs(pos.z-myTF.position.z)/myCameraSize;
		amount/=foo+1;
		
		shakeVaule+=amount;
		if(shakeVaule>shakeMax) shakeVaule=shakeMax;
	}
	
	public void ShakeStop()
	{
		shakeVaule=0;
	}
	
	public void CameraSetup()
	{
		float ScreenWidth=Screen.width;
		float ScreenHeight=Screen.height;
		float ScreenRatio=ScreenHeight/ScreenWidth;
		// The size is scaled by the height/width ratio relative to 1.5. A 640x960 screen keeps it;
		// 960x640 multiplies it by 0.444. camMoveRate is the resulting view height.
		myTF.camera.orthographicSize=myTF.camera.orthographicSize*(ScreenRatio/(1.5f));
		
		MainCamera.singleTon.myCameraSize=myTF.camera.orthographicSize;
		
		camMoveRate=myTF.camera.orthographicSize*2;
	}
	
	
	public void CamBorderSetup()
	{
		camUpBorderY=camUpBorder.position.z;
		camDownBorderY=camDownBorder.position.z;
	}
	
	public void CameraAdjust()
	{
			// Keeps a view of height camMoveRate between the borders. With down border 0,
			// camMoveRate 10 and Z 3, the overflow is -2 and Z becomes 5. The upper check runs
			// last, so it wins when the borders are closer than the view height.
			foo=myTF.position.z-camMoveRate/2-camDownBorderY;
			if(foo<0)
			{
				float pos=myTF.position.z-foo;
				myTF.position=new Vector3(myTF.position.x,myTF.position.y,pos);
			}
			
			foo=myTF.position.z+camMoveRate/2-camUpBorderY;		
			if(foo>0)
			{
				float pos=myTF.position.z-foo;
				myTF.position=new Vector3(myTF.position.x,myTF.position.y,pos);
			}
	}
}
