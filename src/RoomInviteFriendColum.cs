using UnityEngine;
using System.Collections.Generic;
using PlayerData = Wizard.UIFriend.Friend.PlayerData;
using Wizard.UIFriend;
using Wizard;

/// <summary>
/// フレンドリスト表示クラス
/// </summary>
public class RoomInviteFriendColum : FriendDataBase {

	#region Member

	/// <summary>
	/// ログイン時間ラベル
	/// </summary>
	[SerializeField]
	protected UILabel TimeText;

	/// <summary>
	/// ボタン描画オブジェクト
	/// </summary>
	[SerializeField]
	public	UIButton ButtonObject;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	private	UILabel	ButtonLabel;

	/// <summary>
	/// 下線オブジェクト
	/// </summary>
	[SerializeField]
	public UnityEngine.GameObject UnderLineObject;

	/// <summary>
	/// エンブレムIDキャッシュ
	/// </summary>
	protected int EmblemId;

	/// <summary>
	/// 区分IDキャッシュ
	/// </summary>
	protected int DegreeId;

	/// <summary>
	/// ランクIDキャッシュ
	/// </summary>
	protected int RankId;
	#endregion // !Member
	
	#region Function
	#region PublicFunction
	
	

	/// <summary>
	/// データ設定用関数
	/// </summary>
	/// <param name="inPlayerData">プレイヤーデータ</param>
	public void SetPlayerData(PlayerData inPlayerData, List<string> inLoadList)
	{
		// 基底クラス設定処理
		base.SetPlayerData( inPlayerData ,inLoadList );
		
		// ログイン時間
		TimeText.text = Wizard.Data.SystemText.Get("OtherFriend_0007") + " " + FriendData.GetTimeText(PlayerData.LoginTime, PlayerData.TaskTime);
	}
	#endregion // !PublicFunction

	#endregion // !Function
}
