/// <summary>
/// メール情報
/// </summary>
public class MailResult : Reward {
	/// <summary>
	/// メールID
	/// </summary>
	public int mail_id;
}
