/*
 * Plain record of a gacha's prices, banner count, and title, description and dialog strings in
 * several variants, with no logic.
 */
using UnityEngine;

public class DbGachaData
{
    public int gacha_id;
    public int price;
    public int price_10;
    public int banner_count;
    public string title;
    public string title_11;
    public string title_seed;
    public string title_seed_11;
    public string description;
    public string dialog_text;
    public string dialog_text_11;
    public string dialog_text_seed;
    public string dialog_text_seed_11;
}
