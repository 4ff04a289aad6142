/*
 * Plain record of one card; got_at is kept as an unparsed string.
 */
using UnityEngine;

public class DbCardData
{
    public string card_id;
    public int card_entity_id;
    public int exp;
    public int level_cap;
    public int brand;
    public bool is_locked;
    public string got_at; 
}
