/*
 * Plain record of one farm; start_at and end_at stay unparsed strings.
 */
using UnityEngine;

public class DbFarmData
{
    public int farm_id;
    public int seed_entity_id;
    public int card_entity_id;
    public bool is_empty;
    public string start_at;
    public string end_at;
    public bool is_purchased;
}
