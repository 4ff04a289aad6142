/*
 * Keeps recovery slots in a list keyed by slot id, built from database rows, with lookups that
 * either return null or create a missing slot.
 */
using UnityEngine;
using System.Collections.Generic;
using calvonor;

public class RecoveryHolder
{
    public List<RecoveryData> healthList;
    
    public RecoveryHolder()
    {
        this.healthList = new List<RecoveryData>();
    }
    
    public RecoveryHolder( DbRecoveryData[] data )
    {
        this.healthList = new List<RecoveryData>();
        for(int i = 0; i < data.Length; i++)
        {
            this.addDbData( data[i] );
        }
    }
    
    /// スロットから回復データを取得
    /// @note 無かったらnull
    public RecoveryData find( int slotId )
    {
        for(int i = 0; i < healthList.Count; i++)
        {
            if(healthList[i].slotId == slotId) return healthList[i];
        }
        return null;
    }

    /// スロットから回復データを取得
    /// スロットがなければ追加される
    public RecoveryData findAndAdd( int slotId )
    {
        RecoveryData r = this.find( slotId );
        if( r == null )
        {
            r = new RecoveryData();
            r.slotId = slotId;
            // The new slot starts empty with a default end time and is kept in the list for later
            // lookups.
            this.healthList.Add( r );
        }
        return r;
    }

    /// <summary>
    /// Every row is appended without a duplicate check, so find returns the first entry for a
    /// repeated slot id.
    /// </summary>
    private void addDbData( DbRecoveryData data )
    {
        RecoveryData r = new RecoveryData();
        r.cardUid = data.card_id;
        if( string.IsNullOrEmpty( data.end_at ) )
        {
            // A missing end time becomes tick zero, which lies in the past, so recovery reads as
            // already complete.
            r.endTime = new System.DateTime(0);
        }
        else
        {
            r.endTime = System.DateTime.Parse(data.end_at);
        }
        r.slotId = data.recovery_id;
        // A slot loaded with a card id is occupied.
        r.isEmpty = false;
        this.healthList.Add( r );
    }
}
