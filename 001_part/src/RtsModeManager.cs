/*
 * Steps through a mode setup screen with four panel groups: faction, then difficulty, then
 * commander, then a confirm popup. Each choice is stored in GlobalOption and changes which panels
 * are active. The back methods reverse one step. Confirming sets the game mode and loads the
 * "MainGame" scene through ApplicationLoader.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RtsModeManager : MonoBehaviour
{
	
    [System.NonSerialized]
	public static RtsModeManager singleTon;
	
	public GameObject factionSelectGroup;
	public GameObject diffcultSelectGroup;
	public GameObject commanderSelectGroup;
    public GameObject commanderConfirmGroup;
	
    /// <summary>
    /// The screen always opens on the faction step, with the other panels hidden.
    /// </summary>
    public virtual void Awake()
    {
        factionSelectGroup.SetActive(true);
        diffcultSelectGroup.SetActive(false);
        commanderSelectGroup.SetActive(false);
        commanderConfirmGroup.SetActive(false);
    }
    
    public virtual void SelectFaction(string faction)
    {
        // The faction string goes into GlobalOption.setup1 before moving on to difficulty.
        GlobalOption.setup1 = faction;
        factionSelectGroup.SetActive(false);
        diffcultSelectGroup.SetActive(true);
        commanderSelectGroup.SetActive(false);
        commanderConfirmGroup.SetActive(false);
    }
    
    public virtual void SelectDiffcult(int diff)
    {
        GlobalOption.selectedLevelDiffcult = diff;
        factionSelectGroup.SetActive(false);
        diffcultSelectGroup.SetActive(false);
        commanderSelectGroup.SetActive(true);
        commanderConfirmGroup.SetActive(false);
    }
    
    public virtual void SelectCommander(int index)
    {
        Debug.Log("弹窗确认,设置index为指定指挥车");
        // The confirm popup opens on top of the commander panel without hiding it.
        commanderConfirmGroup.SetActive(true);
    } 
    
    public virtual void CommanderConfirm()
    {
        // The game mode is set before the scene load starts so the loaded scene can read it.
        GlobalOption.gameMode = 199;
        StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
    }
    
    /// <summary>
    /// Returns from difficulty to faction; GlobalOption.setup1 keeps its earlier value.
    /// </summary>
    public virtual void BackFromSelectDiffcult()
    {
        factionSelectGroup.SetActive(true);
        diffcultSelectGroup.SetActive(false);
        commanderSelectGroup.SetActive(false);
        commanderConfirmGroup.SetActive(false);
    }
    
    public virtual void BackFromSelectCommander()
    {
        factionSelectGroup.SetActive(false);
        diffcultSelectGroup.SetActive(true);
        commanderSelectGroup.SetActive(false);
        commanderConfirmGroup.SetActive(false);
    }
    
    /// <summary>
    /// Hides only the popup, leaving the commander panel active.
    /// </summary>
    public virtual void CloseCommanerConfirm()
    {
        commanderConfirmGroup.SetActive(false);
    }

}
