/*
 * Plain record of one user's profile: coin and resource counts, slot caps and purchase counts,
 * tutorial progress and a login bonus flag; every *_at field is kept as an unparsed string, and no
 * logic runs here.
 */
using UnityEngine;

public class DbUserData
{
    public string simple_id;
    public string invitation_code;
    public string name;
    public int exp;
    public int stamina_cap;
    public int water;
    public int manure;
    public int free_coin;
    public int tapjoy_coin;
    public int pay_coin;
    public int last_used_deck_id;
    public int card_slot_cap;
    public int purchased_card_slot_count;
    public int recovery_slot_cap;
    public int purchased_recovery_slot_count;
    public int purchased_farm_deed_count;
    public int tutorial_progress;
    public bool is_received_login_bonus;
    public string last_logined_at;
    public string stamina_recovery_end_at;
    public string account_deactivated_end_at;
    public string created_at;
}
