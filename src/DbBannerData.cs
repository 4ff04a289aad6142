/*
 * Plain record pairing a banner id with two URL strings, with no logic.
 */
using UnityEngine;

public class DbBannerData
{
    public int      banner_id;
    public string   url;
    public string   image_url;
}
