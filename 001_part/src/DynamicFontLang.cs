/*
 * Writes localized text into a TextMesh on Awake by passing its template, the "{l}" separator and
 * the current language index to GetACutFormString. Unless alwaysRefleshing is set, it then removes
 * itself; only the component is removed, not the GameObject.
 */
using UnityEngine;

[System.Serializable]
public class DynamicFontLang : MonoBehaviour
{
    public TextMesh myTextMesh;
    public string myText;
    public bool alwaysRefleshing;

    public virtual void Awake()
    {
        myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
        if (!alwaysRefleshing) Destroy(this);
    }

    public virtual void Update()
    {
        if (alwaysRefleshing)
            myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
    }
}
