/// <summary>
/// ミッション情報取得の情報
/// </summary>
public class MissionInfo : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public MissionInfoDetail data;
}
