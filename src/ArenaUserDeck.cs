/// <summary>	
/// 運命の闘いのユーザーデッキテーブルの情報
/// </summary>
public class ArenaUserDeck : HeaderData {
	/// <summary>
	/// ゲームモード
	/// </summary>
	public int mode;

	/// <summary>
	/// クラスキャラID
	/// </summary>
	public int class_chara_id;

	/// <summary>
	/// カード情報ID配列
	/// </summary>
	public int[] card_id_array;

	/// <summary>
	/// デッキ完成フラグ
	/// </summary>
	public int is_complete_deck;

	/// <summary>
	/// 対戦相手プレイヤーID
	/// </summary>
	public int opponent_viewer_id;

	/// <summary>
	/// 構造体作成日
	/// </summary>
	public string create_time;

	/// <summary>
	/// 構造体更新日
	/// </summary>
	public string update_time;

	/// <summary>
	/// 構造体削除日
	/// </summary>
	public string delete_time;

	/// <summary>
	/// 処理された行数
	/// </summary>
	public string affected_rows;
}
