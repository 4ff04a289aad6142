/*
 * Deactivates its own GameObject in Awake, so the menu starts hidden.
 */
using UnityEngine;

public class DebugMenu : MonoBehaviour
{
	private void Awake()
	{
		this.gameObject.SetActive(false);
	}
}
