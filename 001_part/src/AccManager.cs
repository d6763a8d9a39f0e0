/*
 * Turns device tilt and the arrow keys into a pair of screen offsets between -1 and 1, which drift
 * back toward zero and are published through the static singleTon. OnLevelWasLoaded turns the
 * effect on only for scenes named in activeScene, and it also resets the baseline reading. Each
 * Update then calls GetDeviceDir, which feeds in a smoothed share of the change in gravity or
 * acceleration since the last frame, adds key input, clamps the totals and decays them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AccManager : MonoBehaviour {

	public bool isActive;

	[System.NonSerialized]
	public static AccManager singleTon;

	public float totalOffsetX;
	public float totalOffsetY;
	public float displayOffsetX;
	public float displayOffsetY;

	public Vector3 stroageAcc;
	public Vector3 curAcc;
	public Vector3 lastAcc;

	public float smothRate = 5;
	public float offsetRate = 3;
	public float returnRate = 1.5f;

	public bool supportGyro;
	public List<string> activeScene = new List<string>();

	public virtual void Awake() {
		// The last instance to wake replaces any earlier one.
		singleTon = this;
	}

	public virtual void Update() {
		if(!isActive) return;
		Vector3 deviceDir = GetDeviceDir();
		totalOffsetX += deviceDir.x;
		totalOffsetY += deviceDir.y;
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			totalOffsetX -= Time.deltaTime*offsetRate;
		}
		if(Input.GetKey(KeyCode.RightArrow))
		{
			totalOffsetX += Time.deltaTime*offsetRate;
		}
		if(Input.GetKey(KeyCode.UpArrow))
		{
			totalOffsetY += Time.deltaTime*offsetRate;
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			totalOffsetY -= Time.deltaTime*offsetRate;
		}
		// Clamping happens before the decay, so a held key can never push an axis past 1.
		if(totalOffsetX > 1) totalOffsetX = 1;
		if(totalOffsetX < -1) totalOffsetX = -1;
		if(totalOffsetY > 1) totalOffsetY = 1;
		if(totalOffsetY < -1) totalOffsetY = -1;
		// Mathf.Lerp clamps its factor to 0..1, so with deltaTime 0.02 and returnRate 1.5 a value
		// of 1 becomes 0.97 this frame.
		totalOffsetX = Mathf.Lerp(totalOffsetX, 0, Time.deltaTime*returnRate);
		totalOffsetY = Mathf.Lerp(totalOffsetY, 0, Time.deltaTime*returnRate);
		displayOffsetX = totalOffsetX;
		displayOffsetY = totalOffsetY;
	}

	public virtual void OnLevelWasLoaded() {
		isActive = activeScene.Contains(Application.loadedLevelName);
		if(isActive)
		{
			if(SystemInfo.supportsGyroscope)
			{
				Input.gyro.enabled = true;
				supportGyro = true;
			}
			else
			{
				supportGyro = false;
			}
			// Setting the baseline here means that a tilt already held when the scene loads is not
			// read as movement.
			ResetAcc();
		}
	}

	public virtual void ResetAcc() {
		stroageAcc = Vector3.zero;
		// The source is chosen by Input.gyro.enabled, not by supportGyro.
		if(Input.gyro.enabled)
		{
			curAcc = Input.gyro.gravity;
		}
		else
		{
			curAcc = Input.acceleration;
		}
		lastAcc = curAcc;
	}

	public virtual Vector3 GetDeviceDir() {
		if(Input.gyro.enabled)
		{
			curAcc = Input.gyro.gravity;
		}
		else
		{
			curAcc = Input.acceleration;
		}
		stroageAcc += curAcc - lastAcc;
		lastAcc = curAcc;
		// Vector3.Lerp toward zero returns stroageAcc*(1-t) and leaves t of it stored. With
		// smothRate 5 and deltaTime 0.02, t is 0.1, so a change of 0.1 returns 0.09*offsetRate =
		// 0.27 now, and the rest carries into later frames.
		Vector3 ret = Vector3.Lerp(stroageAcc, Vector3.zero, smothRate*Time.deltaTime);
		stroageAcc -= ret;
		return ret * offsetRate;
	}

	public virtual void Main () {
	}

}
