/// <summary>	
/// メール受取の情報
/// </summary>
public class ReadMail : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public ReadMailDetail data;
}
