/*
 * Plain record pairing a card entity id with a count.
 */
using UnityEngine;

public class DbHarvestHistoryData
{
    public int card_entity_id;
    public int count;
}
