/*
 * Plain record of one present: texts, category, item id, count and a string received_at.
 */
using UnityEngine;

public class DbPresentData
{
    public int present_id;
    public string title;
    public string description;
    public int category_id;
    public int item_entity_id;
    public int count;
    public string received_at;
}
