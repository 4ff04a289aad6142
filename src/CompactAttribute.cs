/*
 * Marker attribute with no members, placed on serialized fields such as GlobalConfig's screen
 * size.
 */
using UnityEngine;

public class CompactAttribute : PropertyAttribute
{
}
