/*
 * A skill button that sends buildIndex to GameControler.PlayerTapSkillButton when clicked. In
 * left-pad mode its local x is mirrored once at start.
 */
using UnityEngine;

[System.Serializable]
public class SkillButton : MonoBehaviour
{
    public int buildIndex;

    public virtual void Start()
    {
        if (GlobalOption.leftPad)
        {
            // Negates local x so the button moves to the other side of its parent.
            var temp = transform.localPosition.x * -1;
            var tempVector3 = transform.localPosition;
            tempVector3.x = temp;
            transform.localPosition = tempVector3;
        }
    }

    public virtual void OnClick()
    {
        GameControler.singleTon.PlayerTapSkillButton(buildIndex);
    }
}
