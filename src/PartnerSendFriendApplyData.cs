/*
 * Sent friend-request response: the request list plus the maximum and remaining send counts;
 * Initizalize swaps in an empty detail whose list is already allocated.
 */
using System.Collections.Generic;

public class SendFriendApplyInfoDetail
{
	public List<FriendApply>	applyList	= new List<FriendApply>();

	public int					sendApplyMaxCount;				// 最大送信数
	public int					remainingApplyCount;			// 残り送信可能数
}

public class SendFriendApplyInfo : HeaderData
{
	public void Initizalize()
	{
		data	= new SendFriendApplyInfoDetail();
	}

	public SendFriendApplyInfoDetail	data;
}
