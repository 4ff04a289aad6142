/*
 * Plain record pairing an item entity id with a count.
 */
using UnityEngine;

public class DbItemData
{
    public int item_entity_id;
    public int count;
}
