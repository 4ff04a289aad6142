/*
 * check is a coroutine that logs a warning and ends without waiting a frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 不正チェックファイル用のタイトル部分
/// </summary>
public class TitleInvalidCheckFile : MonoBehaviour
{
	public IEnumerator check()
	{
		Debug.LogWarning("TODO: remove or remake method");
		yield break;
	}
}
