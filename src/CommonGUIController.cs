using UnityEngine;

/// <summary>
/// The "Common" root of the card scenes: the screens and parts that several screens share. The
/// card detail screen sits directly under it.
/// </summary>
public class CommonGUIController : MonoBehaviour
{
	public CommonCharaSelectScreen charaSelectScreen;		// キャラ一覧選択画面
	public CharaDetailScreen charaDetailScreen;				// キャラ詳細画面
	public CommonBg commonBg;								// 共通背景
	public SelectSortDialog sortDialog;						// 並べ替えダイアログ
}
