/*
 * Friend application response. Initizalize replaces data with a new, empty detail.
 */
using LitJson;

/// <summary>	
/// フレンド申請情報を格納する
/// </summary>
public class ReceiveFriendApplyInfo : HeaderData
{
	/// <summary>
	/// データ
	/// </summary>
	public ReceiveFriendApplyInfoDetail data;

	public void Initizalize()
	{
		this.data = new ReceiveFriendApplyInfoDetail();
	}
}
