/*
 * Fills in one event-history row from a DestoryData. It sets the avatar sprite, shows the name
 * from arr[0] in yellow, and keeps arr[1] as a second name when it exists. fd.code picks one of
 * thirteen message templates, which embed those names between NGUI colour tags. goTOButton is
 * hidden when save is null, although code 9 turns it back on. Finally the GameObject is renamed
 * after the code.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class destoryListDisplayer : MonoBehaviour
{
	public UISprite avatarSprite;
	
	public UILabel nameLabel;
	
	public UILabel messages;
	
	public GameObject goTOButton;
	
	private string playerName1;
	
	private string playerName2;
	
	public virtual void Inti(DestoryData fd)
	{
		// Uses the same rule as DuoBaoDisplayer: "0" followed by avatar + 1.
		avatarSprite.spriteName = RuntimeServices.op_Addition("0", fd.avatar + 1);
		nameLabel.text = RuntimeServices.op_Addition("[ffff00]", fd.arr[0]);
		destoryListDisplayer destoryListDisplayer = this;
		// arr[0] is coerced to a string so it can be inserted into the messages below.
		object obj = fd.arr[0];
		if (!(obj is string))
		{
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		destoryListDisplayer.playerName1 = (string)obj;
		int code = fd.code;
		// playerName2 is set only when arr has at least two entries; only codes 5 and 6 use it.
		if (fd.arr.length > 1)
		{
			destoryListDisplayer destoryListDisplayer2 = this;
			object obj2 = fd.arr[1];
			if (!(obj2 is string))
			{
				obj2 = RuntimeServices.Coerce(obj2, typeof(string));
			}
			destoryListDisplayer2.playerName2 = (string)obj2;
		}
		// Only a null save changes the button here; otherwise the button keeps whatever state it
		// already had.
		if (fd.save == null)
		{
			Debug.Log(fd.save);
			goTOButton.SetActive(false);
		}
		// A code outside 1–13 leaves messages unchanged.
		if (code == 1)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]奋起反抗,成功脱离了你的控制.");
		}
		else if (code == 2)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]奋起反抗,被你成功镇压.");
		}
		else if (code == 3)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]的盟友将他救走.");
		}
		else if (code == 4)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]的盟友进攻你,被你镇压.");
		}
		else if (code == 5)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]被"), "[ffff00]"), playerName2), "[-]抢走.");
		}
		else if (code == 6)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]企图抢走"), "[ffff00]"), playerName2), "[-],被你击败.");
		}
		else if (code == 7)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("你释放了", "[ffff00]"), playerName1), "[-].");
		}
		else if (code == 8)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "放了你,你恢复了自由.");
		}
		else if (code == 9)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("您成为了", "[ffff00]"), playerName1), "[-]的俘虏.");
			// This runs after the null-save check, so code 9 shows the button even when save is
			// null.
			goTOButton.SetActive(true);
		}
		else if (code == 10)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]通过战斗,帮助您恢复了自由.");
		}
		else if (code == 11)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]解救您失败.");
		}
		else if (code == 12)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]向您支付了赔款,获得了自由.");
		}
		else if (code == 13)
		{
			messages.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", playerName1), "[-]向您求救，请求您帮助他获得自由.");
		}
		// The "00000000" format zero-pads to eight digits; for example, code 9 gives "00000009".
		gameObject.name = fd.code.ToString("00000000");
	}
	
	public virtual void qianWangButton()
	{
		Debug.Log(1564);
	}
	
	public virtual void Main()
	{
	}
}
