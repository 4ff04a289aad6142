/*
 * Tapjoy placement names for free coins, title and home.
 */
using UnityEngine;

public class TapjoyConfig
{
  public static readonly string FREE_COIN_PLACEMENT_NAME = "Main";
  public static readonly string TITLE_PLACEMENT_NAME = "Title";
  public static readonly string HOME_PLACEMENT_NAME = "Home";
}
