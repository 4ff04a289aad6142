/*
 * Shows or hides the alert icon by switching its whole game object on or off.
 */
using UnityEngine;

public class TitleAlertIcon : MonoBehaviour 
{
	public void show()
	{
		this.gameObject.SetActive(true);
	}

	public void hide()
	{
		this.gameObject.SetActive(false);
	}
}
