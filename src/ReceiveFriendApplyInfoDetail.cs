/*
 * Carries received friend requests and how many were approved; the list starts allocated, never
 * null.
 */
using System.Collections.Generic;

public class ReceiveFriendApplyInfoDetail
{
	public List<FriendApply>	applyList	= new List<FriendApply>();	// 受信フレンド申請リスト
	public int					approveApplyCount;					// 承認された受信フレンド申請数
}
