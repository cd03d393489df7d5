using Wizard;

/// <summary>
/// パック開封情報
/// </summary>
public class PackOpen : HeaderData  {
	/// <summary>
	/// データ
	/// </summary>
	public PackOpenDetail data;
}
