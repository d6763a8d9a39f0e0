/*
 * A click clears DuoBaoManager's chipID and the attackScreenReturn flag that DuoBaoDisplayer sets
 * after starting a battle.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using Object = UnityEngine.Object;

[Serializable]
public class DuoBaoBannerOnClick : UnityEngine.MonoBehaviour
{
	public virtual void OnClick()
	{
		DuoBaoManager.chipID = string.Empty;
		DuoBaoManager.attackScreenReturn = false;
	}
	
	public virtual void Main()
	{
	}
}
