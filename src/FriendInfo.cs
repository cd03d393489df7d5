/*
 * Friend list response. Initialize gives it an empty detail, and that detail's friendList starts
 * as an empty list, so friends can be added without a null check.
 */
using System.Collections.Generic;

/// <summary>	
/// フレンド情報取得の情報
/// </summary>
public class FriendInfo : HeaderData {
	/// <summary>	
	/// データ
	/// </summary>
	public FriendInfoDetail data;

	/// <summary>
	/// Replaces any existing data with a fresh detail whose two counts are zero.
	/// </summary>
	public void Initialize()
	{
	    this.data = new FriendInfoDetail();
	}
}

/// <summary>	
/// フレンド情報取得の情報のデータ詳細
/// </summary>
public class FriendInfoDetail {
    public int friendCount;
    public int friendMaxCount;

    /// <summary>	
    /// フレンドリスト
    /// </summary>
    public List<UserFriend> friendList = new List<UserFriend>();
}
