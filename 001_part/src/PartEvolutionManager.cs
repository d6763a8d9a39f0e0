/*
 * Runs a screen where the player picks a part to evolve, then a material part from the same
 * evolution line, optionally adds an item, and sends the evolution to the server. The chosen
 * target, material and item sit in fields that all the coroutines share. Each select method sets
 * them and reruns DisPlayEvolutionResult, which switches the UI groups and starts RefleshInfo to
 * fetch a cost and probability preview. A material can only be chosen once a target exists, and
 * both the preview and StartEvolution return early unless target and material are set. A
 * successful evolution clears all three selections and shows the updated part in a popup.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;
using System.Collections.Generic;

[Serializable]
public class PartEvolutionManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the last instance that woke; other code reaches the manager
	/// through it.
	/// </summary>
	[NonSerialized]
	public static PartEvolutionManager singleTon;

	public GameObject evolutionResultNoTargetGroup;

	public GameObject evolutionResultGroup;

	public GameObject evolutionTargetSelectGroup;

	public GameObject evolutionMatSelectGroup;

	public GameObject evolutionResultNoMatGroup;

	public GameObject evolutionResultMatGroup;

	/// <summary>
	/// Null until a target is picked, and null again after a successful evolution. Setting it
	/// through SelectEvolutionTarget also clears the material and item.
	/// </summary>
	public EquipInstance evolutionTarget;

	/// <summary>
	/// The part consumed by the evolution. StartSelectEvolutionMat offers only parts with the
	/// target's evolution key and an evolution level no higher than the target's.
	/// </summary>
	public EquipInstance evolutionMat;

	public GenricIcon evolutionTargetIcon;

	public GenricIcon evolutionMatIcon;

	/// <summary>
	/// Item id sent as prop_id; an empty string means no item. It is cleared whenever the target or
	/// material changes.
	/// </summary>
	public string curItem;

	public Transform evolutionTargetSelectRoot;

	public UITable evolutionTargetSelectTable;

	public UIPanel evolutionTargetSelectPanel;

	/// <summary>
	/// Recorded in Awake and restored each time the list is rebuilt.
	/// </summary>
	public Vector3 evolutionTargetSelectPanelPosition;

	public UpgradeTargetDisplayer evolutionTargetSelectPrefab;

	public Transform evolutionMatSelectRoot;

	public UITable evolutionMatSelectTable;

	public UIPanel evolutionMatSelectPanel;

	public Vector3 evolutionMatSelectPanelPosition;

	public UpgradeTargetDisplayer evolutionMatSelectPrefab;

	/// <summary>
	/// Working list reused by both select coroutines; it holds the candidates from the last
	/// filtering.
	/// </summary>
	public List<EquipInstance> allParts;

	public UpgradeAnimListener upgradeAnimSpt;

	public Collider evoButCol;

	public UISprite evoButBg;

	public UILabel evoButLabel;

	public UILabel costLabel;

	public UILabel propLabel;

	/// <summary>
	/// Cost from the last preview that returned one. StartEvolution charges this value, so it only
	/// matches the current selection after RefleshInfo has succeeded for it.
	/// </summary>
	public int evolutionCost;

	/// <summary>
	/// Shared index for the backward filter loops in both select coroutines.
	/// </summary>
	private int i;

	public virtual void Awake()
	{
		PartEvolutionManager.singleTon = this;
		// Panel start positions are saved before any scrolling so the rebuilds can return to them.
		this.evolutionTargetSelectPanelPosition = this.evolutionTargetSelectPanel.transform.localPosition;
		this.evolutionMatSelectPanelPosition = this.evolutionMatSelectPanel.transform.localPosition;
		this.evolutionTarget = null;
		this.evolutionMat = null;
	}

	public virtual void Start()
	{
		this.StartCoroutine_Auto(this.DisPlayEvolutionResult());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator DisPlayEvolutionResult()
	{
		// The loading overlay is skipped while the upgrade animation object is active, as when
		// StartEvolution calls this after its request.
		if (!this.upgradeAnimSpt.gameObject.activeSelf)
		{
			yield return this.StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		}
		// Three display states: no target, target without material, or target with material.
		if (this.evolutionTarget != null)
		{
			this.evolutionTargetIcon.Inti(this.evolutionTarget, false);
			this.evolutionResultNoTargetGroup.SetActive(false);
			this.evolutionResultGroup.SetActive(true);
			if (this.evolutionMat != null)
			{
				this.evolutionMatIcon.Inti(this.evolutionMat, false);
				this.evolutionResultNoMatGroup.SetActive(false);
				this.evolutionResultMatGroup.SetActive(true);
			}
			else
			{
				this.evolutionResultNoMatGroup.SetActive(true);
				this.evolutionResultMatGroup.SetActive(false);
			}
		}
		else
		{
			this.evolutionResultNoTargetGroup.SetActive(true);
			this.evolutionResultGroup.SetActive(false);
		}
		this.evolutionTargetSelectGroup.SetActive(false);
		this.evolutionMatSelectGroup.SetActive(false);
		// Started without waiting, so the preview request runs while the overlay finishes.
		this.StartCoroutine_Auto(this.RefleshInfo());
		if (!this.upgradeAnimSpt.gameObject.activeSelf)
		{
			this.StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		}
	}

	public virtual IEnumerator StartSelectEvolutionTarget()
	{
		this.allParts = PlayerData.singleTon.GetAllParts(true, string.Empty);
		// The loop runs from the end so RemoveAt does not shift entries that are still unchecked.
		// Parts already at their maximum evolution level are dropped.
		this.i = this.allParts.Count - 1;
		while (this.i >= 0)
		{
			if (this.allParts[this.i].evolutionLevel >= this.allParts[this.i].evolutionLevelMax)
			{
				this.allParts.RemoveAt(this.i);
			}
			this.i--;
		}
		// With no candidates, a one-button popup appears with callback AskChange on this object,
		// and the screen stays as it was.
		if (this.allParts.Count == 0)
		{
			PopupManager.SetCallBack(this.gameObject, "AskChange");
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Evolution_NoTarget"), "OK");
			yield break;
		}
		yield return this.StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		this.evolutionResultNoTargetGroup.SetActive(false);
		this.evolutionResultGroup.SetActive(false);
		this.evolutionTargetSelectGroup.SetActive(true);
		this.evolutionMatSelectGroup.SetActive(false);
		// Old entries are destroyed first. The one-frame yield lets Unity finish the deferred
		// destroys before new children are parented and the table is repositioned.
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(this.evolutionTargetSelectRoot);
		while (iterator.MoveNext())
		{
			object obj = iterator.Current;
			if (!(obj is Transform))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			}
			Transform child = (Transform)obj;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(iterator, child);
		}
		yield return null;
		IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(this.allParts);
		while (iterator2.MoveNext())
		{
			object obj = iterator2.Current;
			if (!(obj is EquipInstance))
			{
				obj = RuntimeServices.Coerce(obj, typeof(EquipInstance));
			}
			EquipInstance eqp = (EquipInstance)obj;
			// One displayer is instantiated under the root for each candidate. Its Inti coroutine
			// starts without being awaited.
			UpgradeTargetDisplayer newEvolutionTargetPart = (UpgradeTargetDisplayer)UnityEngine.Object.Instantiate(this.evolutionTargetSelectPrefab);
			newEvolutionTargetPart.myTF.parent = this.evolutionTargetSelectRoot;
			this.StartCoroutine_Auto(newEvolutionTargetPart.Inti(eqp));
			UnityRuntimeServices.Update(iterator2, eqp);
			newEvolutionTargetPart.gameObject.SetActive(true);
		}
		// The panel offset and the x and y of its clip range are reset so the rebuilt list shows
		// from its start.
		this.evolutionTargetSelectPanel.transform.localPosition = this.evolutionTargetSelectPanelPosition;
		Vector4 clipRange = this.evolutionTargetSelectPanel.clipRange;
		clipRange.y = 0;
		this.evolutionTargetSelectPanel.clipRange = clipRange;
		Vector4 clipRange2 = this.evolutionTargetSelectPanel.clipRange;
		clipRange2.x = 0;
		this.evolutionTargetSelectPanel.clipRange = clipRange2;
		this.evolutionTargetSelectTable.Reposition();
		this.StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	/// <summary>
	/// Choosing a target discards any material and item, because a material is only valid for the
	/// target it was filtered against.
	/// </summary>
	public virtual void SelectEvolutionTarget(EquipInstance part)
	{
		this.evolutionTarget = part;
		this.evolutionMat = null;
		this.curItem = string.Empty;
		this.StartCoroutine_Auto(this.DisPlayEvolutionResult());
	}

	public virtual IEnumerator StartSelectEvolutionMat()
	{
		if (this.evolutionTarget == null)
		{
			yield break;
		}
		this.allParts = PlayerData.singleTon.GetAllParts(false, string.Empty);
		this.i = this.allParts.Count - 1;
		while (this.i >= 0)
		{
			// A part is removed if it is the target itself, has a different evolution key, or has
			// a higher evolution level. Example: for a target at evolution level 2, same-key parts
			// at levels 0 to 2 stay and a part at level 3 is dropped.
			if (RuntimeServices.EqualityOperator(this.allParts[this.i], this.evolutionTarget) || this.allParts[this.i].myAdvanceType.evolutionKey != this.evolutionTarget.myAdvanceType.evolutionKey || this.allParts[this.i].evolutionLevel > this.evolutionTarget.evolutionLevel)
			{
				this.allParts.RemoveAt(this.i);
			}
			this.i--;
		}
		if (this.allParts.Count == 0)
		{
			PopupManager.SetCallBack(this.gameObject, "AskChange");
			PopupManager.CallPopupOneButton(LocLang.GetLocString("Evolution_NoMatTitle"), LocLang.GetLocString("Evolution_NoMat"), "OK");
			yield break;
		}
		yield return this.StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		this.evolutionResultNoTargetGroup.SetActive(false);
		this.evolutionResultGroup.SetActive(false);
		this.evolutionTargetSelectGroup.SetActive(false);
		this.evolutionMatSelectGroup.SetActive(true);
		IEnumerator iterator = UnityRuntimeServices.GetEnumerator(this.evolutionMatSelectRoot);
		while (iterator.MoveNext())
		{
			object obj = iterator.Current;
			if (!(obj is Transform))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			}
			Transform child = (Transform)obj;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(iterator, child);
		}
		yield return null;
		IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(this.allParts);
		while (iterator2.MoveNext())
		{
			object obj = iterator2.Current;
			if (!(obj is EquipInstance))
			{
				obj = RuntimeServices.Coerce(obj, typeof(EquipInstance));
			}
			EquipInstance eqp = (EquipInstance)obj;
			UpgradeTargetDisplayer newEvolutionMatPart = (UpgradeTargetDisplayer)UnityEngine.Object.Instantiate(this.evolutionMatSelectPrefab);
			newEvolutionMatPart.myTF.parent = this.evolutionMatSelectRoot;
			this.StartCoroutine_Auto(newEvolutionMatPart.Inti(eqp));
			UnityRuntimeServices.Update(iterator2, eqp);
			newEvolutionMatPart.gameObject.SetActive(true);
		}
		this.evolutionMatSelectPanel.transform.localPosition = this.evolutionMatSelectPanelPosition;
		Vector4 clipRange = this.evolutionMatSelectPanel.clipRange;
		clipRange.y = 0;
		this.evolutionMatSelectPanel.clipRange = clipRange;
		Vector4 clipRange2 = this.evolutionMatSelectPanel.clipRange;
		clipRange2.x = 0;
		this.evolutionMatSelectPanel.clipRange = clipRange2;
		this.evolutionMatSelectTable.Reposition();
		this.StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void SelectEvolutionMat(EquipInstance part)
	{
		this.evolutionMat = part;
		this.curItem = string.Empty;
		this.StartCoroutine_Auto(this.DisPlayEvolutionResult());
	}

	/// <summary>
	/// Picking the current item again deselects it. A different item is taken only if
	/// ItemManager.CheckItem(item, 1, true) passes; otherwise the previous item stays. The preview
	/// is refreshed in every case.
	/// </summary>
	public virtual void SelectItem(string item)
	{
		if (this.curItem == item)
		{
			this.curItem = string.Empty;
		}
		else if (ItemManager.singleTon.CheckItem(item, 1, true))
		{
			this.curItem = item;
		}
		this.StartCoroutine_Auto(this.RefleshInfo());
	}

	public virtual IEnumerator RefleshInfo()
	{
		// The labels are cleared first, so an incomplete selection or a failed request leaves them
		// blank.
		this.costLabel.text = string.Empty;
		this.propLabel.text = string.Empty;
		if (this.evolutionTarget == null || this.evolutionMat == null)
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		form.AddField("part_id", this.evolutionTarget.webId);
		form.AddField("dis_id", this.evolutionMat.webId);
		if (!string.IsNullOrEmpty(this.curItem))
		{
			form.AddField("prop_id", this.curItem);
		}
		NetDataHash resultHash = new NetDataHash();
		// SendData fills resultHash, and the reply is used only when isValid is set.
		yield return this.StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/evolution/preview/", form, resultHash, true));
		if (resultHash.isValid)
		{
			if (resultHash.hash.ContainsKey("cost"))
			{
				// The cost arrives as a string. If it is more than the player's money, it is
				// wrapped in red color markup.
				this.evolutionCost = int.Parse(resultHash.hash["cost"] as string);
				if (this.evolutionCost > PlayerData.singleTon.playerMoney)
				{
					this.costLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Evolution_Cost"), " [ff0000]"), this.evolutionCost), "[-]");
				}
				else
				{
					this.costLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Evolution_Cost"), " "), this.evolutionCost);
				}
			}
			string tempStr = null;
			// Base chance text is 5% while the material is below its max level and 10% once it
			// reaches that level or more.
			if (this.evolutionMat.myLevel < this.evolutionMat.myMaxLevel)
			{
				tempStr = "5%";
			}
			else
			{
				tempStr = "10%";
			}
			this.propLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Evolution_Prop"), " "), tempStr);
			// The item's effect is appended as a green bonus; for example, an effect of 0.25 shows
			// as +25%.
			if (!string.IsNullOrEmpty(this.curItem))
			{
				this.propLabel.text = RuntimeServices.op_Addition(this.propLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition("[00ff00]+", ItemManager.singleTon.myItemDic[this.curItem].effect * 100), "%[-]"));
			}
		}
	}

	public virtual IEnumerator StartEvolution()
	{
		if (this.evolutionTarget == null || this.evolutionMat == null)
		{
			yield break;
		}
		// The money is checked against the last previewed cost before the request; if it does not
		// cover it nothing else happens. The server's reply sets the balance.
		if (!PlayerData.singleTon.AddOrConsumeMoney(-this.evolutionCost))
		{
			yield break;
		}
		// The animation starts before the request. While it is active, DisPlayEvolutionResult
		// skips the loading overlay.
		yield return this.StartCoroutine_Auto(this.upgradeAnimSpt.StartAnim());
		WWWForm form = new WWWForm();
		form.AddField("part_id", this.evolutionTarget.webId);
		form.AddField("dis_id", this.evolutionMat.webId);
		if (!string.IsNullOrEmpty(this.curItem))
		{
			form.AddField("prop_id", this.curItem);
		}
		NetDataHash resultHash = new NetDataHash();
		// Sends the same fields as the preview, to the evolution endpoint.
		yield return this.StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/evolution/", form, resultHash, true));
		EquipInstance tempEquip = null;
		// On failure target, material and item stay selected.
		if (resultHash.isValid)
		{
			// The target is updated in place from the returned part data and the material is
			// removed from player data. tempEquip keeps the part for the popup after the fields
			// are cleared.
			this.evolutionTarget.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
			PlayerData.singleTon.RemoveAEquip(this.evolutionMat);
			tempEquip = this.evolutionTarget;
			this.evolutionTarget = null;
			this.evolutionMat = null;
			this.curItem = string.Empty;
		}
		// Redraws the screen for the cleared or kept selection while the finishing animation
		// plays.
		this.StartCoroutine_Auto(this.DisPlayEvolutionResult());
		yield return this.StartCoroutine_Auto(this.upgradeAnimSpt.FinishAnim());
		// The popup callback is cleared, then the popup shows tempEquip, which stays null when the
		// request failed.
		PopupManager.SetCallBack(null, string.Empty);
		PopupManager.CallEquipDisplayer(tempEquip, "OK");
	}

	public virtual void Main()
	{
	}
}
