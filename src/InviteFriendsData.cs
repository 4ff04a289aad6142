/*
 * Holds whether the user was invited and how many people they invited.
 */
using UnityEngine;

[System.Serializable]
public class InviteFriendsData
{
	/// 招待された人か
	public bool isInvitee;

	/// 招待した人の人数
	public int invitedCount;
	
	/// コンストラクタ
	public InviteFriendsData()
	{
	}
}
