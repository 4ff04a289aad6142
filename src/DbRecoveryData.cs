/*
 * Plain record linking a recovery id to a card id and a string end_at.
 */
using UnityEngine;

public class DbRecoveryData
{
    public int recovery_id;
    public string card_id;
    public string end_at;
}
