/*
 * Runs the networked opening-hand redraw. Submit queues the player's redraw effects and sends the
 * opponent-facing index list. SetOpponentHandCardIndexList stores the list received from the
 * opponent, EnemyChangeCardVfx replays that list as the enemy's redraw, and CompleteMulligan
 * chains the finish into the battle start. The stored list must be set before EnemyChangeCardVfx
 * runs, because that method reads it directly.
 */
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
/// <summary>
/// マリガン処理管理機能クラス
/// </summary>
public class NetworkMulliganMgr : MulliganMgrBase
{
	/// <summary>
	/// Used only by Submit, and only when _enableSender is true.
	/// </summary>
	private readonly NetworkBattleSender _networkBattleSender;
	
	private IList<int> _opponentHandCardIndexList;
	/// <summary>
	/// Fixed at construction; when false, Submit still builds the effects but sends nothing to the
	/// opponent.
	/// </summary>
	private readonly bool _enableSender;
	
	public NetworkMulliganMgr(NetworkBattleSender sender, bool enableSender = true)
	{
		_networkBattleSender = sender;
		_enableSender = enableSender;
	}
	
	//==============================================================================
	/// <summary>
	/// マリガン処理の初期化を行います。
	/// </summary>
	/// <returns>演出クラス</returns>
	public override VfxBase Submit(BattleMgrBase m_BtlMgrIns)
	{
		//ここはUIの初期化処理あるので,先にRegisterしておかないと、ロジックが壊れる.
		var playerChangeCardVfx = SequentialVfxPlayer.Create();
		playerChangeCardVfx.Register(PlayerChangeCardVfx(m_BtlMgrIns));
		playerChangeCardVfx.Register(base.Submit(m_BtlMgrIns));
		
		//プレイヤーのマリガンの結果を敵が受信した.		
		this.opponentIndexList = m_OpponentMlgCtrl.GetOpponentIndexList();
		// The send happens while Submit runs, before the built sequence is returned to the caller.
		if(this._enableSender) {
			this._networkBattleSender.SendReadyInfo(this.opponentIndexList);
		}
		
		return playerChangeCardVfx;
	}
	
	//===============================================================================
	/// <summary>
	/// マリガン情報を受け取る.
	/// </summary>
	/// <param name='list'>カードIDのリスト.</param>
	public void SetOpponentHandCardIndexList(IList<int> list) {
		// Stored as given, not copied; EnemyChangeCardVfx and the enemy recording both read this
		// same list.
		this._opponentHandCardIndexList = list;
	}
	
	//==============================================================================
	/// <summary>
	/// 敵カードのマリガンの演出処理.
	/// </summary>
	/// <returns>演出クラス</returns>
	public override VfxBase EnemyChangeCardVfx(BattleMgrBase m_BtlMgrIns)
	{	
		var abandonList = m_OpponentMlgCtrl.GetEnemyAbandonList(m_BtlMgrIns, this._opponentHandCardIndexList);
		m_BtlMgrIns.BattleEnemy.CallRecordingMulligan(abandonList, this._opponentHandCardIndexList);
		return m_OpponentMlgCtrl.SubmitMulliganVfx(abandonList, m_BtlMgrIns.BattleEnemy);
	}
	
	//==============================================================================
	/// <summary>
	/// マリガン処理の完了を行います。
	/// </summary>
	/// <returns>演出クラス.</returns>
	public override VfxBase CompleteMulligan(BattleMgrBase battleMgr)
	{
		
		//敵の交換完了時に、プレイヤーの情報の書き換えを行う		
		var completeVfxPlayer = base.CompleteMulligan(battleMgr);
		battleMgr.TouchControl.ResetDetail();		
		
		var vfx = SequentialVfxPlayer.Create();
		vfx.Register(completeVfxPlayer);
		vfx.Register(battleMgr.StartBattle());
		
		ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus = RealTimeNetworkBattleAgent.MatchingStatus.Play;
		
		return vfx;
	}
}
}
