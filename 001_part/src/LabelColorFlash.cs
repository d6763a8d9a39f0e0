/*
 * Flashes a label from its flash color back to its normal color after StartFlash. Turning the
 * component off stops the flash and restores the normal color.
 */
using UnityEngine;

[System.Serializable]
public class LabelColorFlash : MonoBehaviour
{
	public UILabel myLabel;
    public Color noramlColor;
    public Color flashColor;
    public float curColor;

	public LabelColorFlash()
	{
		noramlColor = Color.white;
		flashColor = Color.red;
	}

    public void Update()
    {
        if (curColor > 0)
        {
            // From 1.2 down at 2 per second; Lerp clamps above 1, so the color holds for about 0.1
            // s and then fades over 0.5 s. The last frame can go slightly negative, which clamps
            // to the normal color.
            curColor -= Time.deltaTime * 2;
            myLabel.color = Color.Lerp(noramlColor , flashColor , curColor);
        }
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
            myLabel.color = noramlColor;
        }
    }
}
