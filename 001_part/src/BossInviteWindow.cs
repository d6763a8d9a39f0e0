/*
 * Shows the list of players invited to a boss fight. Inti switches the window on and fills the
 * fixed inviter slots from a Hashtable. It then writes a count line from one of two localized
 * templates.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using Boo.Lang;

using System.Collections;

[System.Serializable]
public class BossInviteWindow : MonoBehaviour
{
    public static string CStotalCount = "Total {num}{l}共计{num}人";
    public static string CSAboveDisplayer = "...and other {num}{l}及其他{num}人";

    public BossInviter[] myInviterDisplayer;
    public GameObject myRoot;
    public UILabel countLabel;

	public virtual void Inti( Hashtable data )
	{
        myRoot.SetActive(true);
		var count = 0;
		// Slots are filled in Hashtable enumeration order. Each value is read as a UnityScript
		// Array of name and avatar data. The loop stops once every slot is used.
		foreach (DictionaryEntry kvp in data)
		{
			if( count < myInviterDisplayer.Length )
			{
				var fData = new FriendData();
				fData.ImportFriendNameAndAvatar( kvp.Value as UnityScript.Lang.Array );
				myInviterDisplayer[count].Inti( fData );
				count ++;
			}
			else break;
		}

        // With more entries than slots, the label shows only the overflow; for example, 7 entries
        // and 5 slots give 2. Otherwise it shows how many were displayed.
        if (data.Count > myInviterDisplayer.Length)
            countLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSAboveDisplayer).Replace("{num}", string.Empty + (data.Count - myInviterDisplayer.Length));
        else
            countLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CStotalCount).Replace("{num}", string.Empty + (count));
    }

    public virtual void Close()
    {
        myRoot.SetActive(false);
    }
}
