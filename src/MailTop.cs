using System.Collections.Generic;

/// <summary>	
/// メールTOPの情報
/// </summary>
public class MailTop : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public MailDataDetail data;
}

/// <summary>
/// メール情報
/// </summary>
public class MailDataDetail{
	/// <summary>
	/// ユーザーメール構造体
	/// </summary>
	public List<MailData> mail_data_list;

	/// <summary>
	/// 受取済みボックスユーザーメール構造体
	/// </summary>
	public List<MailData> mail_history_list;
}
