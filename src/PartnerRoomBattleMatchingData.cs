/// <summary>
/// Room battle matching result: the battle and matching end states as integer codes, carried inside
/// a response header.
/// </summary>
public class RoomBattleMatchingDetail
{
	public int	battle_state;											// バトルの終了状態	0:ゲーム進行中 1:引き分け	2:早いターン数で勝利	3:遅いターン数で勝利
	public int	matching_state;											// フレンド対戦の終了状態	0:バトルを行なかった	1:2人ともバトルを終了	2:相手が残っているので待つ	3:相手が暴走してキャンセルした
}

public class RoomBattleMatching : HeaderData
{
	public RoomBattleMatchingDetail	data;
}
