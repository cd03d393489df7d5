/// <summary>
/// ロードの情報
/// </summary>
public class Load : HeaderData{
	/// <summary>
	/// ロード情報
	/// </summary>
	public LoadDetail data;
}
