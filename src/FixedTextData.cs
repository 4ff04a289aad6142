using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダイアログメッセージEntity
/// </summary>
public class FixedTextData : ScriptableObject
{
	/// <summary>
	/// ダイアログメッセージリスト
	/// </summary>
	public List<Param> param = new List<Param>();
	
	/// <summary>
	/// 指定したメッセージ名の固定エンティティを取得する
	/// </summary>
	/// <param name="defineName">メッセージ名</param>
	/// <returns>Param</returns>
	public Param findFromDefineName(string defineName)
	{
		// Exact, case-sensitive match on msgName. The first row wins and an unknown name throws.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].msgName == defineName) {
				return param[i];
			}
		}
		throw new UnityException("Can't find MessageDialog entity from defineName : " + defineName);
	}
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public string msgName;

		public string message;
	}
}
