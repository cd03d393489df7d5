/// <summary>
/// マイページの情報
/// </summary>
public class MyPage : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public MyPageDetail data;

    /// <summary>
    /// TaskMyPageUtil.CheckBattleFinish()で情報を取得したかどうか
    /// </summary>
    public bool isBattleChecked;
}
