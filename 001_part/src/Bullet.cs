/*
 * Drives one projectile from launch to impact. An Inti overload stores the target, owner side,
 * damage and armour penetration. Update then either flies the projectile straight to a fixed aim
 * point or, for missiles, steers it toward a unit while fuel burns. On contact it spawns effects
 * and applies damage directly or through an area-damage object, then destroys itself through
 * Explo. Blockable projectiles stay in GameManager's per-side missile list from Inti until
 * OnDestroy, and UnderAttack lets other bullets shoot them down.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour 
{
	public Transform myTF;
	public Renderer myMat;
	
	public PropAddDic myBuff;
	public float myAcc = 0.1f;
	public float mySpeed = 10;
	public Unit myTarget;
	public Bullet myMissileTarget;
	public bool isShootMissile;
	public Unit myOwner;
	public Vector3 myTargetPos;
	public bool playerSide;
	public float myDamage;
	public float myAP=0;
	public float nearsetRange;
	
	public float myExploRadius=0.5f;
	public int myExploEffectType;
	public float myExploEffectSize= 2;
	
	public float damageDealt=0;
	
	#region Missile	
	public bool isMissile;
	public bool blockAble;
	
	public float blockHp;
	public float blockFlashTime=0;
	public int missileHp;
	
	public bool haveSmoke=false;
	public int smokeType=5;
	public float smokeSize=1;
	
	/// <summary>
	/// Seconds of flight left; at zero the missile explodes where it is. With the defaults of 5 and
	/// 4.5, the first 0.5 s run with cantHitValue -1.
	/// </summary>
	public float myFuel=5;
	public float myCanHitFuel=4.5f;
	
	/// <summary>
	/// Sign applied to every FaceToward turn, and reset each missile frame from the fuel. A value
	/// of -1 mirrors the turn, and 1 keeps it.
	/// </summary>
	public float cantHitValue=0;
	
	public Transform mySmokePos;
	public Vector3 lastSmokePos;
	public float myRotateSpeed;
	private float missileSearchEnemyCountDown;
	#endregion
	
	#region AOE
	public bool isAoe;
	public float aoeRange;
	#endregion
	
	public bool haveForce=false;
	public bool haveSpark=false;
	public int mySound=-1;
	
	public int animBeforeDelay=-1;
	public float exploDelay=0f;
	
	/// <summary>
	/// Share of the damage that a blockable projectile can absorb before it is shot down: damage
	/// 100 gives blockHp 30.
	/// </summary>
	[System.NonSerialized] public static float blockHpRate=0.3f;
	
	public void Inti(Unit target, Vector3 targetPos, Unit owner, float damage, float AP, float acc, PropAddDic buff)
	{
		myAcc=acc;
		myAP=AP;
		Inti(target, null, targetPos, owner, damage, buff);
	}
	
	public void Inti(Bullet target, Vector3 targetPos, Unit owner, float damage, float acc, PropAddDic buff)
	{		
		myAcc=acc;
		// Interception shots carry AP -1. Random scatter is added only for unit targets, so these
		// shots aim exactly.
		myAP=-1;
		Inti(null, target, targetPos, owner, damage, buff);
	}
	
	public void Inti(Unit target, Bullet missileTarget, Vector3 targetPos, Unit owner, float damage, PropAddDic buff)
	{
		myBuff=buff;	
		
		tempVector3=(targetPos-myTF.position);
		// Inti enforces a minimum flight distance. With nearsetRange 3, an aim point 1 unit away
		// becomes a point 3 units away in the same direction.
		if(tempVector3.magnitude<nearsetRange)
		{
			tempVector3=tempVector3.normalized*nearsetRange;
			targetPos=myTF.position+tempVector3;
		}
		
		if(target)//main target is enemy unit "
		{
			myTarget=target;
			myMissileTarget=null;
			// Scatter is a random point inside a sphere of radius myAcc, so an accuracy of 0 aims
			// exactly.
			myTargetPos=targetPos+Random.insideUnitSphere*myAcc;
		}
		else if(missileTarget)//main target is enemy's missile "
		{
			isShootMissile=true;
			myTarget=null;
			myMissileTarget=missileTarget;
			myTargetPos=targetPos;
		}
		else
		{
			// With neither target, the bullet is removed before it joins any missile list.
			Destroy(gameObject);
			return;
		}
			
		// owner must not be null here; the direct-hit path passes it on as myOwner.
		myOwner=owner;
		playerSide=owner.playerSide;
		myDamage=damage;
		
		if(blockAble)
		{
			if(playerSide) GameManager.singleTon.playerMissileList.Add(this);
			else GameManager.singleTon.enemyMissileList.Add(this);
			blockHp=damage*blockHpRate;
		}
	}

	public void Start () 
	{	
		if(isMissile) StartCoroutine(CheckMissileExplo());
	}
	
	public void Update () 
	{
		if(isMissile)
		{
			myFuel-=Time.deltaTime;
			if(myFuel<=myCanHitFuel)
			{
				cantHitValue=1;
				
				if(myFuel<=0)
				{
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.up*1+Vector3.up*10, myExploEffectSize);
					Explo();
				}
			}
			else cantHitValue=-1;
			
			// The per-frame contact test uses horizontal distance to the target's centre. The
			// coroutine adds a second test every 0.25 s.
			if(myTarget)
			{
				FaceToward(myTarget.myTF.position);
				myTF.position=myTF.position+myTF.forward*mySpeed*Time.deltaTime;
				
				tempVector3=myTarget.myTF.position;
				tempVector3-=myTF.position;
				tempVector3.y=0;
				
				if(tempVector3.magnitude<=myExploRadius)
				{
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.forward*0.75f+Vector3.up*1, myExploEffectSize);
					if(isAoe)//AOE do not use AP to penetrate armor (relay on armor reduction instead)
					{
						GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
					}
					else
					{
						damageDealt=myTarget.UnderAttack(myDamage, myOwner, myTF.position, -1, haveForce, myAP, myBuff);
					}
					Explo();
				}
			}
			else
			{
				// When the target is lost, the missile takes the unit SearchATarget returns,
				// otherwise the opposing base. If neither exists, it explodes in place.
				myTarget=GameManager.singleTon.SearchATarget(myTF.position, playerSide);
				if(!myTarget) myTarget=GameManager.singleTon.GetEnemyBase(playerSide);
				
				if(!myTarget)
				{
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.up*1+Vector3.up*1, myExploEffectSize);
					Explo();
				}
			}
		}
		else
		{
			bool positionArrive=MoveToward(myTargetPos);
			if(positionArrive)
			{
				if(exploDelay<=0)
				{
					//explo
					if(!isShootMissile)
					{
						if(isAoe)
						{
							GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+Vector3.up*1, myExploEffectSize);
						}
						else
						{
							GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.forward*0.75f+Vector3.up*1, myExploEffectSize);
						}
					}
					
					// Damage goes to the first match: area damage, then the targeted missile's
					// blockHp, then the unit, with myExploRadius as the hit radius.
					if(isAoe)
					{
						GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
					}
					else if(myMissileTarget) 
					{
						damageDealt=myMissileTarget.UnderAttack(myDamage, myBuff);
					}
					else if(myTarget) 
					{
						damageDealt=myTarget.UnderAttack(myDamage, myOwner, myTF.position, myExploRadius, haveForce, myAP, myBuff);
					}
					
					Explo();
				}
				else
				{
					// While exploDelay counts down, the pre-delay effect plays once. The early
					// return skips the smoke and flash updates until the delay ends.
					if(animBeforeDelay!=-1)
					{
						GameManager.singleTon.CallExplo(animBeforeDelay, myTF.position+Vector3.up*-3, myExploEffectSize);
						animBeforeDelay=-1;
					}
					
					exploDelay-=Time.deltaTime;
					return;
				}
			}
		}
		
		// A smoke puff is spawned each time the emitter has moved more than 0.5 units, but only
		// above graphic level 0.
		if(haveSmoke && GlobalOption.graphicLevel>0)
		{
			if((lastSmokePos-mySmokePos.position).magnitude>0.5f)
			{
				lastSmokePos=mySmokePos.position;
				GameManager.singleTon.CallExplo(smokeType, mySmokePos.position+new Vector3(0,5,0), Random.Range(0.8f,1.2f)*smokeSize);
			}
		}
		
		// After UnderAttack sets blockFlashTime to 1, the colour fades from red to grey over 0.2
		// s.
		if(blockFlashTime>0 && myMat)
		{
			blockFlashTime-=Time.deltaTime*5;
			if(blockFlashTime<0) blockFlashTime=0;
			myMat.material.color=Color.Lerp(Color.grey, Color.red, blockFlashTime);
		}
	}
	
	public void OnDestroy()
	{
		if(blockAble)
		{
			if(playerSide) GameManager.singleTon.playerMissileList.Remove(this);
			else GameManager.singleTon.enemyMissileList.Remove(this);
		}
		
		if(mySound!=-1) AudioManager.PlaySound(mySound);
	}
	
	
	
	private float foo;
	private Vector3 tempVector3;
	/// <summary>
	/// Yaw only, by at most myRotateSpeed degrees per second and never past the remaining angle.
	/// The direction is scaled by cantHitValue. Returns true once forward is within 0.01 of the
	/// flattened direction.
	/// </summary>
	public bool FaceToward(Vector3 pos)
	{
		bool faceArrive=false;
		
		pos.y=myTF.position.y;
		tempVector3=(pos-myTF.position);
		foo=Vector3.Angle(myTF.forward, tempVector3);
		
		bool turnLeft;
		tempVector3=myTF.InverseTransformPoint(pos);
		// turnLeft is true when the point lies on the local +x side, where a positive Y rotation
		// turns toward it.
		if(tempVector3.x>0) turnLeft=true;
		else turnLeft=false;
		
		if(turnLeft) myTF.Rotate(new Vector3(0,Mathf.Min(myRotateSpeed*Time.deltaTime, foo),0)*cantHitValue);
		else myTF.Rotate(new Vector3(0,Mathf.Min(myRotateSpeed*Time.deltaTime, foo),0)*(-1)*cantHitValue);
		
		if((myTF.forward-(pos-myTF.position).normalized).magnitude<0.01f) faceArrive=true;
		
		return faceArrive;
	}
	
	/// <summary>
	/// Moves in the horizontal plane at mySpeed. When this frame's step would reach the point, it
	/// snaps onto it and returns true, so it never overshoots.
	/// </summary>
	public bool MoveToward(Vector3 pos)
	{
		bool moveArrive=false;
		
		float dis;
		
		pos.y=myTF.position.y;		
		dis=(pos-myTF.position).magnitude;
		if(dis<=mySpeed*Time.deltaTime)
		{
			myTF.position=pos;
			moveArrive=true;
		}
		else
		{
			myTF.position=myTF.position+(pos-myTF.position).normalized*mySpeed*Time.deltaTime;
		}
		
		return moveArrive;
	}

	public IEnumerator CheckMissileExplo()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.25f);
			
			if(myTarget)
			{
				// Tests the point GetNearestPoint gives rather than the centre, so a missile can
				// hit a large target before reaching its middle.
				tempVector3=myTarget.GetNearestPoint(myTF.position);
				tempVector3-=myTF.position;
				tempVector3.y=0;
				
				if(tempVector3.magnitude<=myExploRadius)
				{
					GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.up*1+Vector3.up*1, myExploEffectSize);
					if(isAoe)//AOE do not use AP to penetrate armor (relay on armor reduction instead)
					{
						GameManager.singleTon.CreatAreaDamage(myTF.position, myDamage, aoeRange, 2, myAP, myBuff);
					}
					else
					{
						damageDealt=myTarget.UnderAttack(myDamage, myOwner, myTF.position, -1, haveForce, myAP, myBuff);
					}
					Explo();
				}
			}
			else
			{
				GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.up*1+Vector3.up*1, myExploEffectSize);
				Explo();
			}
		}
	}
	
	public void Explo()
	{
		// The spark effect shows only when the last damage call reported positive damage.
		if(damageDealt>0 && haveSpark)
		{
			GameManager.singleTon.CallHit(3,myTF,myTF.forward*0.75f+Vector3.up*0.5f,45);
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Called by an intercepting bullet. A non-blockable projectile ignores the hit and reports 0.
	/// A blockable one loses blockHp, reports the full damage, and explodes at 0 or below.
	/// </summary>
	public float UnderAttack(float damage, PropAddDic buff)
	{
		float damageReceive;
		if(!blockAble) damageReceive=0;
		else
		{
			blockHp-=damage;
			
			if(blockHp<=0) 
			{
				GameManager.singleTon.CallExplo(myExploEffectType, myTF.position+myTF.up*1+Vector3.up*1, myExploEffectSize);
				Explo();
			}
			
			if(myMat) blockFlashTime=1;
			
			damageReceive=damage;
		}
		return damageReceive;
	}
}
