/*
 * A turret loads its combat stats from an equipment record, counts down a reload timer, turns
 * toward targets and fires bursts of bullets. IntiForDisplay sets the stats, and
 * GetBonusFromPlayer can then scale them. Update counts the reload down each frame. ShootEnemy,
 * ShootMissile and FortressShot check range and reload, then start the Shoot coroutine. That
 * coroutine walks shootDatas in order and spawns one bullet per entry through GameManager.
 * curShootIndex is shared between the callers, which reset it to 0, and the running coroutine,
 * which advances it.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Turret : MonoBehaviour
{
	
	public Unit myUnit; // who create this turret (use for communicating with unit)
	
	public int myIndex; // turret index (use for loading other informations)
	
	public PropAddDic myBuff;
	
	public Chassic myChassic;
	
	public Transform myTF; // this turret transform (use for update position)


	public float myRotateSpeed;
	
	public float myRange;
	public float myMinRange;
	public bool isBomb;
	public bool isMortar;
	
	public bool blockMissile = false;
	
	public float myReloadSpeed; // fire rate
	/// <summary>
	/// Every reader parses this text with float.Parse, so it must hold text that parses as a float.
	/// </summary>
	public string myCurReload = "0"; // current reload (> 0 = not ready)
	
	public float myDamage; // damage
	public float myAP;
	
	public float myStandardDps;

	public float myVulnerability;
	 
	public float myIconSizeRate =1;
	
	public EquipInstance myInti;
	
	public Texture[] myTextures; // list of textures
	
	public Texture[] myMaskTexture;

	public Transform shootPosCenter; //to calculate distance between missile hit position and target
	public ShootData[] shootDatas; //used when shoot

	/// <summary>
	/// Index of the next entry of shootDatas in the current burst; the coroutine advances it and
	/// stops once it reaches shootDatas.Length.
	/// </summary>
	public int curShootIndex = 0;
	
	public ShadowCreater[] myShadowSpt;
	
	public Animation myAni;
	
	public float buildTime;
	public int buildCost;

	/// <summary>
	/// FortressShot caches both targets here and searches again only when the cached object is null
	/// or destroyed.
	/// </summary>
	public Unit myUnitTarget;
	public Bullet myMissileTarget;
	
	public virtual void Awake(){
		// Falls back to this object's own transform when none was assigned.
		if(!myTF)myTF = transform;
		myCurReload = "0";
	}

	public virtual void Update(){
		
		// The countdown can end slightly below zero: 0.01 minus a 0.016 frame leaves -0.006, and
		// any value at or below zero counts as ready.
		float currReload = float.Parse(myCurReload);
		if(currReload > 0)myCurReload = "" + (currReload - Time.deltaTime); // reload


	}
	

	/// <summary>
	/// myReloadSpeed is the seconds added to the countdown per shot, so this is damage per second:
	/// damage 30 with reload 2 gives 15.
	/// </summary>
	public virtual float CountRemainBattleRank(){
		return myDamage / myReloadSpeed;
	}

	public virtual float CountRemainHpAndAttack(){
		return myStandardDps ;
	}

	/// <summary>
	/// Damage 30, reload 2 and prepareTime 4 give 15 × 4 = 60.
	/// </summary>
	public virtual float CountDamageDealBeforeDead(float prepareTime){
		return (myDamage / myReloadSpeed) * prepareTime;
	}

	public virtual void IntiForDisplay(bool forDisplay, PropAddDic buff, Chassic myCha){
		myBuff = buff;
		myChassic = myCha;

		// Per-turret properties use a 1-based suffix, so turret index 0 reads "damage1", "prc1"
		// and so on; BuildTime and BuildCost are read without a suffix.
		myDamage = myInti.GetProp("damage" + (myIndex+1), buff);

		myAP = myInti.GetProp("prc" + (myIndex+1), buff);

		myReloadSpeed = myInti.GetProp("firerate" + (myIndex+1), buff);
		myRotateSpeed = myInti.GetProp("rotate" + (myIndex+1), buff);
		
		myRange = myInti.GetProp("range" + (myIndex+1), buff);
		// myMinRange is only set for mortars, at 35% of range (range 20 gives 7); other turrets
		// keep whatever value they already hold.
		if(isMortar)myMinRange = myRange  *0.35f;
		myCurReload = "0";

		buildTime = myInti.GetProp("BuildTime");
		buildCost = (int) myInti.GetProp("BuildCost");
		for(int i =0; i < myShadowSpt.Length; i++){

			if(myMaskTexture.Length > 0)myShadowSpt[i].myRenderMask = myMaskTexture[0];
			// Turrets owned by a unit take the unit's colour, while turrets without a unit use the
			// player colour "c1" for a market icon.
			if(myUnit)
				if(forDisplay)myShadowSpt[i].IntiForDisplay(myUnit.myUnitData.GetColor());
				else myShadowSpt[i].Inti(myUnit.myUnitData.GetColor());
			else myShadowSpt[i].IntiForMarketIcon(PlayerData.singleTon.ColorDic["c1"].color);
		}



		// A disabled component gets no Update, so a display turret's reload never counts down.
		if(forDisplay)this.enabled = false;
	}

	public virtual void ApplyColor(Color color){
		for(int i =0; i < myShadowSpt.Length; i++)myShadowSpt[i].ApplyColor(color);
	}
	
	/// <summary>
	/// Multiplies the values already loaded, so it must follow IntiForDisplay, which overwrites
	/// them, and a second call compounds the bonus. A bonusFireRate above 1 lengthens the time
	/// between shots.
	/// </summary>
	public virtual void GetBonusFromPlayer(Player myPlayer){
		myDamage *= myPlayer.bonusDamage;
		myRange *= myPlayer.bonusRange;
		myReloadSpeed *= myPlayer.bonusFireRate;
	}

	public virtual Boolean FaceToward(Vector3 pos){ 
		// Flattens the target to the turret's height so the turret only turns about the vertical
		// axis.
		pos.y = myTF.position.y;
		Vector3 toDirection = pos - myTF.position;
		float angle = Vector3.Angle(myTF.forward, toDirection);

		toDirection = myTF.InverseTransformPoint(pos);

		// A positive local x means the target is on the right, so the turret turns by a positive
		// yaw. The step is capped at the remaining angle so it never turns past the target.
		if(toDirection.x > 0)myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, angle), 0));
		else myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, angle), 0) * -1);

		
		// Reports facing once the forward vector and the unit direction to the target differ by
		// less than 0.005.
		return (myTF.forward - (pos - myTF.position).normalized).magnitude < 0.005f;
	}


	public virtual void ShootEnemy(Unit target, Vector3 targetPos, float distance){ // the distance = calculated distance form find target

		// Targets beyond myRange are ignored. Neither this method nor ShootMissile checks facing.
		if(distance > myRange)return;

		// Too-close targets are pushed out along the same direction from the unit's position: a
		// target 3 away with a minimum range of 7 is aimed at 7 away.
		if(distance < myMinRange)targetPos = myUnit.myTF.position + (targetPos - myUnit.myTF.position).normalized * myMinRange;
	
		if(float.Parse(myCurReload) <= 0){

			curShootIndex = 0;
			if(myAni){myAni.Stop();myAni.Play();}
			Shoot(target, targetPos);
			// Adding to the current value keeps any overshoot: -0.006 + 2 leaves 1.994.
			myCurReload = "" + (float.Parse(myCurReload) + myReloadSpeed);
		}
		
	}
	
	public virtual void ShootMissile(Bullet targetMissile){

		// Missiles get no range check here.
		if(float.Parse(myCurReload) <= 0){
			
			curShootIndex = 0;
			if(myAni){myAni.Stop();myAni.Play();}
			Shoot(targetMissile, targetMissile.myTF.position);
			myCurReload = "" + (float.Parse(myCurReload) + myReloadSpeed);
		}
		
	}


	/// <summary>
	/// Measures distance in the horizontal plane only.
	/// </summary>
	public virtual float CalDistanse(Vector3 pos){ // return distance form turret transform (calculate only xz axis)
		pos.y = myTF.position.y;
		return (pos - myTF.position).magnitude;
	}

	public virtual void FortressShot(Unit target, Bullet missileTarget, Vector3 targetPos){
		// The 99999 values mean no target, so a missing target never passes the range tests below.
		float distance = 99999;
		float distance2 = 99999;
		
		// The incoming target arguments are always replaced by the cached or searched targets.
		if(!myUnitTarget)myUnitTarget = GameManager.singleTon.SearchATarget(myTF.position, myUnit.playerSide);
		if(myUnitTarget)distance = CalDistanse(myUnitTarget.myTF.position);

		if(blockMissile && !myMissileTarget)myMissileTarget = GameManager.singleTon.SearchAMissile(myTF.position, myUnit.playerSide);
		if(myMissileTarget)distance2 = CalDistanse(myMissileTarget.myTF.position);

		
		// A missile within twice the range takes priority over a unit. The turret turns a step on
		// every call and fires only once FaceToward reports it is facing.
		if(distance2 <= myRange * 2){
			target = null;
			targetPos = myMissileTarget.myTF.position;
			missileTarget = myMissileTarget;
			if(!FaceToward(targetPos))return;

		} else if(distance <= myRange * 2){
			target = myUnitTarget;
			targetPos = myUnitTarget.GetNearestPoint(myTF.position);
			missileTarget = null;
			if(!FaceToward(targetPos))return;
		} else return;

		if(float.Parse(myCurReload) <= 0){
			// Here the reload is reset to myReloadSpeed rather than added, so any overshoot below
			// zero is dropped.
			myCurReload = "" + myReloadSpeed;
			curShootIndex = 0;
			if(myAni){myAni.Stop(); myAni.Play();}
			StartCoroutine(Shoot(target,missileTarget, targetPos));
		}
	}

	public virtual void Shoot(Bullet missileTarget, Vector3 targetPos){
		// Both wrappers pass null for the kind of target they do not use.
		StartCoroutine(Shoot(null, missileTarget, targetPos));
	}

	public virtual void Shoot(Unit target, Vector3 targetPos){
		StartCoroutine(Shoot(target, null, targetPos));
	}

	public virtual IEnumerator Shoot(Unit target, Bullet missileTarget, Vector3 targetPos){
		while(true){

			// Each shot of a burst rechecks the target. For a unit that is not a fortress, firing
			// at a unit stops if the target is gone, is no longer the unit's target, or the aim
			// point is more than 2 from the unit's current nearest point. Missile shots skip these
			// checks.
			if(!missileTarget){
				if(!myUnit.isFortress){
					if(!target || target != myUnit.myTarget)yield break;
					if((targetPos - myUnit.myTargetNearestPos).magnitude > 2f)yield break;
				}

			}

			if(curShootIndex < shootDatas.Length){
				float damageRate = 1.0f;
				// Damage bonuses stack on a base of 1. A turret at or below half HP that outlasts
				// its target with bonuses of 0.2 and 0.1 gets 1.3. Equal HP counts as facing a
				// high-HP target.
				float myCurHpRate = myChassic.GetHp() / myChassic.myMaxHP;
				
				if(myCurHpRate <= 0.5f)damageRate +=  myBuff.Get("LowHpDamageAdd");
				if(target && target.chassicSpt)
					if(myChassic.GetHp() > target.chassicSpt.GetHp())damageRate +=  myBuff.Get("VsLowHpDamageAdd");
					else damageRate +=  myBuff.Get("VsHighHpDamageAdd");


				// In every branch an effect plays at firePos, then a bullet is aimed at the target
				// point shifted by this barrel's offset from shootPosCenter, so side-by-side
				// barrels land side by side. Damage is myDamage × damageRate × a random 0.95–1.05
				// × the barrel's own rate: 40 × 1.3 × 1.0 × 0.5 gives 26. Bullets aimed at
				// missiles are created without myAP.
				if(shootDatas[curShootIndex].shootType == 0){ // create bullet type 0
					
					GameManager.singleTon.CallHit(0, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(0, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(0, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 

				} else if(shootDatas[curShootIndex].shootType == 1){ // create bullet type 1

					GameManager.singleTon.CallHit(2, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(1, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(1, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 
					
				} else if(shootDatas[curShootIndex].shootType == 2){ // create bullet type 2

					GameManager.singleTon.CallHit(1, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(2, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(2, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 
					
				}else if(shootDatas[curShootIndex].shootType == 3){ // create bullet type 0
					
					// Type 3 spawns bullet 0 with the same effect as type 0.
					GameManager.singleTon.CallHit(0, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(0, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(0, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 
					
				} else if(shootDatas[curShootIndex].shootType == 4){ // create bullet type 4
					
					GameManager.singleTon.CallHit(2, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(4, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(4, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP,myBuff); 
					
				} else if(shootDatas[curShootIndex].shootType == 5){ // create bullet type 5
					
					GameManager.singleTon.CallHit(1, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(5, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate* UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(5, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 
					
				} else if(shootDatas[curShootIndex].shootType == 6){ // create bullet type 6
					
					GameManager.singleTon.CallHit(4, shootDatas[curShootIndex].firePos, new Vector3(0,1,0));

					if(missileTarget)GameManager.singleTon.CreatBullet(6, shootDatas[curShootIndex].shootPos, missileTarget, missileTarget.myTF.position - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myBuff);
					else GameManager.singleTon.CreatBullet(6, shootDatas[curShootIndex].shootPos, target, targetPos - (shootPosCenter.position - shootDatas[curShootIndex].firePos.position), myUnit, myDamage * damageRate * UnityEngine.Random.Range(0.95f,1.05f) * shootDatas[curShootIndex].damageRate, myAP, myBuff); 
					
				}
				
				// Recoil, shell effect and sound still run for a shootType outside 0–6, even
				// though no bullet is made.
				myChassic.myUnit.Recoil();
				// Shell effects appear only above the lowest graphics level and when the barrel
				// has a shell position.
				if(GlobalOption.graphicLevel > 0 && shootDatas[curShootIndex].shellPos)	GameManager.singleTon.CallHit(5, shootDatas[curShootIndex].shellPos, new Vector3(0,1,0));
				// A sound index of -1 means no sound.
				if(shootDatas[curShootIndex].shootSound != -1)AudioManager.PlaySound(shootDatas[curShootIndex].shootSound);
				
				// The delay scales with reload time: 0.1 with reload 2 waits 0.2 s. A zero delay
				// fires the next barrel in the same frame, and the last barrel never waits.
				if(shootDatas[curShootIndex].timeToNextShoot != 0 && curShootIndex < shootDatas.Length - 1)yield return new WaitForSeconds(shootDatas[curShootIndex].timeToNextShoot * myReloadSpeed);
				curShootIndex += 1;

			} else yield break;

		}

	}

}
