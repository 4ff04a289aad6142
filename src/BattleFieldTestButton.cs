/*
 * A MonoBehaviour whose pushButton handler has an empty body, so a press does nothing.
 */
using UnityEngine;

public class BattleFieldTestButton : MonoBehaviour
{
	public void pushButton()
	{
	}
}
