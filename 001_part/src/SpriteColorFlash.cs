/*
 * Pulses a sprite between its normal and flash colors for as long as it is enabled. Disabling it
 * restores the normal color.
 */
using UnityEngine;

[System.Serializable]
public class SpriteColorFlash : MonoBehaviour
{
	public UISprite mySprite;
    public Color noramlColor;
    public Color flashColor;
    public float curColor;

	public SpriteColorFlash()
	{
		noramlColor = Color.white;
		flashColor = Color.red;
	}

    public void Update()
    {
        // PingPong over the time since level load times 2 goes from 0 to 1 in 0.5 s and back, a 1
        // s cycle. Because it is recalculated every frame, a value set by StartFlash lasts only
        // until the next Update.
        curColor = Mathf.PingPong(Time.timeSinceLevelLoad * 2, 1);
        mySprite.color = Color.Lerp(noramlColor , flashColor , curColor);
    }

    public virtual void StartFlash()
    {
        curColor = 1.2f;
    }

    public virtual void OnDisable()
    {
        if (curColor > 0)
        {
            curColor = 0;
            mySprite.color = noramlColor;
        }
    }
}
