/*
 * Tracks how many shards of one AdvanceEquipData the player holds, compared with the number needed
 * to exchange them. SetCount records the change and raises a warning of a type chosen by base
 * equip type when enough shards are held. Icon backgrounds come from RandomEquipManager arrays
 * indexed by rarity. A display EquipInstance is built lazily and reused.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShardSlot
{
    public string myShardIndex;
    public AdvanceEquipData myShardType;
    public int myShardCount;
    
    public int myShadeExchangeCount;
    public int myShardLastChange;
    EquipInstance myEqp;
    public virtual void Inti(AdvanceEquipData data)
    {
         myShardIndex = data.key;
        myShardType = data;
        // The exchange threshold is copied from shardNeed once, so Inti must run before SetCount.
        myShadeExchangeCount = myShardType.shardNeed;
    }
    public virtual void SetCount(int count)
    {
        // Example: going from 8 shards to 12 stores 4; a drop gives a negative value.
        myShardLastChange = count - myShardCount;
        
        myShardCount = count;
        
        
        // The warning fires on every call while the count is at or above the threshold, not only
        // when it first crosses it. "Driver" gives shard2, "Chassic" gives shard0, and anything
        // else gives shard1.
        if(myShardCount>=myShadeExchangeCount)
        {
            if( myShardType.myBaseEquipType=="Driver")
            {
            WarningManager.AddWarning("shard2",string.Empty,0,0.0,string.Empty);
            
            }
            else if( myShardType.myBaseEquipType=="Chassic")
            {
            WarningManager.AddWarning("shard0",string.Empty,0,0.0,string.Empty);
            
            }
            else  
            {
            WarningManager.AddWarning("shard1",string.Empty,0,0.0,string.Empty);
            
            }
        }
    }
    public virtual Texture GetIconBg()
    {
        // rarity is used directly as an array index, so every rarity needs an entry in each array.
        return RandomEquipManager.singleTon.rarityIconShardBg[myShardType.rarity];
    }
    public virtual Material GetIconBgMat()
    {
        return RandomEquipManager.singleTon.rarityIconShardBgMat[myShardType.rarity];
    }
    public virtual Material GetIconBgMatClip()
    {
        return RandomEquipManager.singleTon.rarityIconShardBgMatForClip[myShardType.rarity];
    }
    public virtual EquipInstance CreatAnEquipForDisplay()
    {
        // Rebuilds the display equipment only when none exists or the cached one is no longer
        // valid.
        if( myEqp==null||!myEqp.isValid)
        {
            myEqp = new EquipInstance();
            myEqp.IntiAsShard( myShardType);
            
            
        }
        return myEqp;
        
    }
    
}
