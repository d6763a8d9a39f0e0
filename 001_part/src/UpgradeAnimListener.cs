/*
 * Plays the upgrade effect. StartAnim activates the object, plays "UpgradeAnim", schedules two
 * sounds at 0.2 and 0.7 seconds, then after the clip plus 0.3 seconds shows the light at full
 * alpha and, if enabled, bloom at 2.5. FinishAnim plays the finish clip, waits for FinishFX to
 * fade out, then deactivates the object.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections;

[Serializable]
public class UpgradeAnimListener : MonoBehaviour
{
	public FastBloom cameraBloom;
	public GameObject lightObject;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator StartAnim()
	{
		gameObject.SetActive(true);
		animation.Play("UpgradeAnim");
		StartCoroutine(PlayAudio(0.2f));
		StartCoroutine(PlayAudio(0.7f));
		yield return new WaitForSeconds(animation["UpgradeAnim"].length + 0.3f);
		lightObject.SetActive(true);
		Color b = lightObject.renderer.material.color;
		b.a = 1;
		lightObject.renderer.material.color = b;
		if (GlobalOption.enableBloom)
		{
			cameraBloom.enabled = true;
			cameraBloom.intensity = 2.5f;
		}
	}

	public virtual IEnumerator PlayAudio(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AudioManager.PlaySound(15);
	}

	public virtual IEnumerator FinishAnim()
	{
		animation.Play("UpgradeAnimFinish");
		yield return new WaitForSeconds(animation["UpgradeAnimFinish"].length);
		yield return StartCoroutine(FinishFX());
		gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
	}

	public virtual IEnumerator FinishFX()
	{
		var foo = 0f;
		// Alpha drops 2 per second, so full alpha fades in about 0.5 seconds; clamping at 0 ends
		// the loop.
		while (lightObject.renderer.material.color.a > 0)
		{
			foo = Mathf.Max(lightObject.renderer.material.color.a - (Time.deltaTime * 2), 0);
			Color b = lightObject.renderer.material.color;
			b.a = foo;
			lightObject.renderer.material.color = b;
			yield return null;
		}
		lightObject.SetActive(false);
		if (GlobalOption.enableBloom)
		{
			while (cameraBloom.intensity > 0)
			{
				// Intensity drops 5 per second, so 2.5 fades in about 0.5 seconds.
				foo = Mathf.Max(cameraBloom.intensity - (Time.deltaTime * 5), 0);
				cameraBloom.intensity = foo;
				yield return null;
			}
			cameraBloom.enabled = false;
		}
	}

	public virtual void Shake(float amount)
	{
		iTween.ShakePosition(gameObject, iTween.Hash(new object[]{"amount", new Vector3(amount, amount, amount), "time", 0.1f}));
	}

	public virtual void Main()
	{
	}
}
