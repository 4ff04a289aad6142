/*
 * Empty marker component that the win/lose controller adds to its message objects.
 */
using UnityEngine;
using calvonor.lwfEx;

public class BattleResultMessage : MonoBehaviour
{
}
