using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：NGワード定義
/// </summary>
public class FixedNGWordData : ScriptableObject
{
	private readonly string PERMUTATION_STR = "*";

	/// <summary>
	/// NGワードパラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// 文字列がNGワードに該当するか判定する
	/// </summary>
	/// <returns>判定結果</returns>
	/// <param name="s">判定文字列</param>
	public bool isValid(string s)
	{
		for (int i = 0; i < param.Count; ++i) {
			Param p = param[i];

			// Stops at the first word found anywhere in s, so the result is true only when no
			// listed word occurs. An empty entry matches every input because IndexOf of an empty
			// string returns 0.
			for (int j = 0; j < p.word.Length; ++j) {
				// 検索文字列を含んでいたら無効な結果を返却する
				if (s.IndexOf(p.word[j]) >= 0) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// NGワードを置換する
	/// </summary>
	/// <value>変換後文字列</value>
	/// <param name="s">変換対象文字列</param>
	public string convertNGWord(string s)
	{
		for (int i = 0; i < param.Count; ++i) {
			Param p = param[i];

			for (int j = 0; j < p.word.Length; ++j) {
				string hiddenWord = string.Empty;
				// Builds one "*" per character so the masked text keeps its length, e.g. a
				// three-letter word becomes "***".
				for (int k = 0, max = p.word[j].Length; k < max; ++k) {
					hiddenWord += PERMUTATION_STR;
				}
				// Words apply in list order, so later words see text already masked by earlier
				// ones. An empty word makes Replace throw ArgumentException.
				s = s.Replace(p.word[j], hiddenWord);
			}
		}
		return s;
	}
	
	/// <summary>
	/// NGワードパラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// 検索文字列
		/// </summary>
		public string[] word;
	}
}
