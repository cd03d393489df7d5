using System.Collections.Generic;

/// <summary>
/// リプレイ戦詳細情報
/// </summary>
public class ReplayDetail
{
	/// <summary>
	/// 1 : 勝利
	/// 0 : 敗北
	/// </summary>
	public bool is_win;

	/// <summary>
	/// 戦闘ID
	/// </summary>
	public long battle_id;

	/// <summary>
	/// 抽選に使用したシード値
	/// 再現に使用する
	/// </summary>
	public int seed;

	/// <summary>
	/// フィールド情報
	/// </summary>
	public int field_id;

	/// <summary>
	/// 1 : 自分
	/// 0 : 相手
	/// </summary>
	public int first_turn;

	/// <summary>
	/// 戦闘の情報 
	/// </summary>
	public Dictionary<string, object> play_list;



	#region 戦績詳細情報
	/// <summary>
	/// リプレイデータを確認できる人のID
	/// </summary>
	public int viewer_id;

	/// <summary>
	/// リプレイデータを確認できる人の名前
	/// </summary>
	public string name;

	/// <summary>
	/// リプレイデータを確認できる人選択クラスID
	/// </summary>
	public int chara_id;

	/// <summary>
	/// リプレイデータを確認できる人の使用エンブレムID
	/// </summary>
	public int emblem_id;

	/// <summary>
	/// リプレイデータを確認できる人の使用称号ID
	/// </summary>
	public int degree_id;

	/// <summary>
	/// リプレイデータを確認できる人の国フラグID
	/// </summary>
	public string country_code;

	/// <summary>
	/// リプレイデータを確認できる人の使用スリーブID
	/// </summary>
	public int sleeve_id;

	/// <summary>
	/// リプレイデータを確認できる人の戦いの記録ポイント
	/// </summary>
	public int battle_point;

	/// <summary>
	/// リプレイデータを確認できる人のマスターポイント
	/// </summary>
	public int master_point;

	/// <summary>
	/// リプレイデータを確認できる人のランク情報
	/// </summary>
	public int rank;

	/// <summary>
	/// リプレイデータを確認できる人の戦闘に使用したデッキ情報
	/// </summary>
	public List<object> deck;

	/// <summary>
	/// 対戦相手のID
	/// </summary>
	public int opponent_viewer_id;
	/// <summary>
	/// 対戦相手の名前
	/// </summary>
	public string opponent_name;
	/// <summary>
	/// 対戦相手の使用クラスID
	/// </summary>
	public int opponent_chara_id;
	/// <summary>
	/// 対戦相手のエンブレムID
	/// </summary>
	public int opponent_emblem_id;
	/// <summary>
	/// 対戦相手の称号ID
	/// </summary>
	public int opponent_degree_id;
	/// <summary>
	/// 対戦相手のスリーブID
	/// </summary>
	public int opponent_sleeve_id;
	/// <summary>
	/// 対戦相手の戦いの記録ポイント
	/// </summary>
	public int opponent_battle_point;
	/// <summary>
	/// 対戦相手のマスターポイント
	/// </summary>
	public int opponent_master_point;
	/// <summary>
	/// 対戦相手のランク情報
	/// </summary>
	public int opponent_rank;
	/// <summary>
	/// 対戦相手の国フラグID
	/// </summary>
	public string opponent_country_code;
	/// <summary>
	/// 対戦相手の使用デッキ情報
	/// </summary>
	public List<object> opponent_deck;

	#endregion
}
