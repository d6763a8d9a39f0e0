/*
 * Shows one consumable item as a selectable button in the part evolution screen, found by myKey in
 * the item manager's dictionary. When enabled, the button is locked unless both an evolution
 * target and a material are chosen. While both are set, the label and icon refresh whenever the
 * item's text changes. A click passes the key to the evolution manager only if the item check
 * succeeds.
 */
using UnityEngine;

[System.Serializable]
public class ItemDisplayerForPartEvolution : MonoBehaviour {

	public Transform myTF;
	public string myKey;
	public ConsumeItem myItem;
	
	public UITexture myTexture;
	public UILabel myLabel;
	
	public Texture lockTexture;
		
	public bool autoReport;
		
	void Awake () {
		myItem = ItemManager.singleTon.myItemDic[myKey];
		myTF = transform;
	}
	
	void Update () {
		// Nothing refreshes until both target and material exist, which matches the locked state
		// set in OnEnable.
		if(PartEvolutionManager.singleTon.evolutionTarget == null || PartEvolutionManager.singleTon.evolutionMat == null) return;
		// Comparing the text first means the icon is fetched again only when the displayed text
		// changes.
		if(myLabel.text != IconManager.GetText(myItem)){
			myLabel.text = IconManager.GetText(myItem);
			myTexture.mainTexture = myItem.GetAutoColorIcon();
		}
	}
	
	void OnEnable () {
		// Returns early when the evolution manager singleton does not exist yet, leaving the
		// button as authored.
		if(!PartEvolutionManager.singleTon) return;
		if(PartEvolutionManager.singleTon.evolutionTarget == null || PartEvolutionManager.singleTon.evolutionMat == null){
			myTexture.mainTexture = lockTexture;
			// Turning off the collider keeps a locked button from receiving clicks.
			collider.enabled = false;
			myLabel.enabled = false;
		}
		else {
			myTexture.mainTexture = myItem.GetAutoColorIcon();
			collider.enabled = true;
			myLabel.enabled = true;
		}
	}
	
	public virtual void OnClick (){
		// The item is selected only if CheckItem passes for one unit of myKey with its flag set to
		// true.
		if(ItemManager.singleTon.CheckItem(myKey, 1, true)) PartEvolutionManager.singleTon.SelectItem(myKey);
	}
}
