/*
 * Item reward icon that stays hidden until spawnAnimation. setUp with a count of 0 or less leaves
 * isGet false, so nothing is ever shown. spawnAnimation shows icon and count, then waits waitTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class BattleResultItemIcon : MonoBehaviour {
	UISprite m_Icon;
	UILabel m_NumLabel;
	bool isGet;
	ItemIconLoader m_IconLoader;

	void Awake() {
		// Takes the first UISprite and UILabel found, inactive children included.
		m_Icon = GetComponentsInChildren<UISprite>(true)[0];
		m_NumLabel = GetComponentsInChildren<UILabel>(true)[0];
		m_IconLoader = gameObject.AddComponent<ItemIconLoader>();

		isGet = false;
		activeIcon (false);
	}

	public void setUp(int i_CategoryId,int i_ItemId, int i_Num) {
		if (i_Num <= 0) {
			return;
		}

		isGet = true;
		// Shows the count as "x" plus the number, for example x5.
		m_NumLabel.text = "x" + i_Num;

		m_IconLoader.loadIcon(m_Icon,i_CategoryId,i_ItemId);
		activeIcon (false);
	}
	public IEnumerator spawnAnimation(float waitTime) {
		if (!isGet) {
			yield break;
		}

		activeIcon (true);

		float time = 0 ;
		while (  true ) {
			time += Time.deltaTime;
			if (time > waitTime) {
				break;
			}
			yield return null;
		}
	}
	private void activeIcon(bool flag) {
		m_Icon.gameObject.SetActive (flag);
		m_NumLabel.gameObject.SetActive (flag);
	}
}
