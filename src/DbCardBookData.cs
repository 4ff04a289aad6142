/*
 * Plain record of three ints for one card entity, with no behaviour.
 */
using UnityEngine;

public class DbCardBookData
{
    public int card_entity_id;
    public int max_exp;
    public int reward_state;
}
