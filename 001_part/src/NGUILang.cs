/*
 * Writes localized text into a UILabel. With newType it looks the text up in LocLang. Otherwise it
 * passes the template, the "{l}" separator and the language index to GetACutFormString. It writes
 * once on Awake and removes itself unless alwaysRefleshing is set.
 */
using UnityEngine;

[System.Serializable]
public class NGUILang : MonoBehaviour
{
	public UILabel myTextMesh;
	public string myText;
    public bool newType;
	
    public bool alwaysRefleshing;

	public NGUILang()
	{
	}

    public virtual void Awake()
    {
        // If no label is assigned it uses a UILabel on the same object. If there is none, the
        // component removes itself, and the return keeps the rest of Awake from running.
        if (!myTextMesh)
        {
            myTextMesh = (UILabel)GetComponent(typeof(UILabel));
            if (!myTextMesh)
            {
                Destroy(this);
                return;
            }
        }

        if(newType) myTextMesh.text = LocLang.GetLocString(myText);
        else myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);

        if (!alwaysRefleshing) Destroy(this);
    }

    public void Update()
    {
        if (alwaysRefleshing)
            if(newType) myTextMesh.text = LocLang.GetLocString(myText);
            else myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
    }
}
