/*
 * Plain record of a deck: id, name, leader_index and an array of card strings.
 */
using UnityEngine;

public class DbDeckData
{
    public int deck_id;
    public string name;
    public int leader_index;
    public string[] cards;
}
