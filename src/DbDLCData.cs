/*
 * Single-field record carrying an int version and nothing else.
 */
using UnityEngine;

public class DbDLCData
{
    public int version;
}
