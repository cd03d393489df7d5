using System.Collections.Generic;

/// <summary>
/// メールディテール
/// </summary>
public class ReadMailDetail{
	/// <summary>
	/// メール報酬受領結果リスト
	/// </summary>
	public List<MailResult> mail_result_list;

	/// <summary>
	/// 報酬回数リスト
	/// </summary>
	public List<ReceivedReward> total_recieve_count_list;

	/// <summary>
	/// 未受領プレゼント受取フラグ
	/// </summary>
	public bool is_unreceived_present;
}
