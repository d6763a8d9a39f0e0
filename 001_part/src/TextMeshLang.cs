/*
 * Writes localized text into a TextMesh. Awake blanks the text, and one frame after Start it
 * passes the template, the "{l}" separator and the language index to GetACutFormString. It then
 * removes itself unless alwaysRefleshing is set, in which case Update rewrites the text every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TextMeshLang : MonoBehaviour
{
    public TextMesh myTextMesh;
    public string myText;
    public bool alwaysRefleshing;

    public virtual void Awake()
    {
        // Blanking in Awake hides any text from the scene during the frame before the localized
        // text is written.
        myTextMesh.text = string.Empty;
    }

    public IEnumerator Start()
    {
        yield return null;
        myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
        if (!alwaysRefleshing) Destroy(this);
    }

    public virtual void Update()
    {
        if (alwaysRefleshing)
            myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(myText, "{l}", GlobalOption.langIndex);
    }
}
