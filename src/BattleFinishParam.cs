/// <summary>
/// バトル終了リクエストパラメータ
/// </summary>
public class BattleFinishParam : Wizard.BaseParam
{
	/// <summary>
	/// (対人暗黒カードデッキ専用)対人暗黒カードデッキ専用
	/// 自分の選択クラスID
	/// </summary>
	public int class_id;

	/// <summary>
	/// 結果
	/// 0勝利
	/// 1敗北
	/// 2中断
	/// 3時間切れ
	/// 4ターン制限石バトル
	/// 5ターン制限
	/// 6降参
	/// 7切断
	/// 8再戦
	/// 9 処理不可
	/// 10 システム側の処置による突然の終了
	/// </summary>
	public int result_type;

	/// <summary>	/// ターン数
	/// </summary>
	public int total_turn;

	/// <summary>
	/// 進化回数
	/// </summary>
	public int evolve_count;

	/// <summary>
	/// 相手の進化回数
	/// </summary>
	public int enemy_evolve_count;

	/// <summary>
	/// Only chains to BaseParam. Every field starts at 0, so unset fields are sent as zeros, and a
	/// result_type of 0 means a win.
	/// </summary>
	public BattleFinishParam() : base()
	{
	}
}
