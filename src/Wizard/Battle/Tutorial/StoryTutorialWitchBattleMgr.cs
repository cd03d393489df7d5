/*
 * Scripts a two-turn story tutorial battle using the TutorialBattleMgrBase hooks. In turn 1 the
 * player casts the opening-hand card at target 0 and plays a second spell, with a popup after each
 * step. In turn 2 two spells are aimed at the lower knight the enemy played.
 * SetupEvolveFromDetailPanelEventChain then adds the evolve steps, a wait follows, and the evolved
 * card's attack on the enemy leader leads into the post-victory popup. The enemy's only scripted
 * step is playing that knight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.View.SharedEvents.GoogleAnalytics;
using Wizard.Battle.Model.Character.Player;

namespace Wizard.Battle.Tutorial
{
	public class StoryTutorialWitchBattleMgr : TutorialBattleMgrBase
	{
		public StoryTutorialWitchBattleMgr( BattleMgr.IBattleMgrContentsCreator contentsCreator ) : base( contentsCreator ){}
		
		public override void	StartOpening( int FirstAttack )
		{
			base.StartOpening( FirstAttack );
			// The seventh argument is 1 here, where the other story managers pass 0. All other
			// arguments match the Necromancer and Royal lists.
			SetupInitialGameState( true, false, 20, 5, 20, 5, 1, 0, 0, 0, 9, 9, 0, 0, 0, false );
		}

		// チュートリアル番号.
		public override int TutorialNumber { get { return 6; } }
		// プレイヤーのキャラID.
		protected override int PlayerCharaID { get { return 3; } }
		// 敵のキャラID.
		protected override int EnemyCharaID { get { return 20; } }
		
		// 以下、自分の番のスクリプト
		protected override List<int> CreatePlayerDeck()
		{
			// Three named cards plus 27 filler copies, 30 in total.
			var deck = new List<int>();
			deck.Add( 100314040 ); // すよよし
			deck.Add( 100314030 ); // マナ長所
			deck.Add( 100321030 ); // オゾニーゼ
			deck.AddRange( Enumerable.Repeat( 100011010, 27 ) ); // カラのカード
			return deck;
		}

		protected override List<int> CreateEnemyDeck()
		{
			var deck = new List<int>();
			// The lower knight is the enemy's only scripted play. Both of the player's turn-2
			// spell selections target it.
			deck.Add( 900031010 ); // 下級騎士
			deck.AddRange( Enumerable.Repeat( 100011010, 29 ) ); // カラのカード
			return deck;
		}

		protected override List<int> CreateInitialPlayerHand()
		{
			// This opening-hand card is the first spell played. Its selection step uses target 0.
			return new List<int>{ 100314020 };	// ウィグロ
		}
		

		/// <summary>
		/// Two groups, one for each player turn, enqueued at the end in play order.
		/// </summary>
		protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
		{
			var totalQueue = new Queue<TutorialSingleTurnActions>();
			
			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();

			// ポップアップを出す.
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Defers the opening popup until OnAfterPlayerTurnStart fires, and the menu button
			// appears on its success.
			action_1_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			action_1_1_1.OnActionSuccess += ShowMenuButton;

			// ウィグロ
			var action_1_1_2 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100314020, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ウィグロ。引く敵を選択.
			var action_1_1_3 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.SELECT_ENEMY, 0, -1 ) );
			// Passes 0 as the selection ID instead of a card ID. That is the same value the
			// attacks in these scripts use for the enemy leader.
			SetupSpellSelectEvents( action_1_1_3 );
			
			// ポップアップを出す
			var action_1_1_4 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_1_1_4.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// マナ加工
			var action_1_1_5 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100314030, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_5, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す
			var action_1_1_6 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Turn 1 ends on this popup. Its success shows the turn-end finger, which
			// OperateMgr.OnTurnEnd later hides.
			action_1_1_6.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// ターン終了ボタン
			action_1_1_6.OnActionSuccess += ()=>{ ShowFingerAnimationOnTurnEndButton(); OperateMgr.OnTurnEnd += HideFingerAnimation; };
			
			// 2ターン目.
			var actions_2_1 = new CustomQueue<TutorialAction>();
			
			// ポップアップを出す.
			var action_2_1_1 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The same deferred opening popup for turn 2.
			action_2_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			
			// すよよし。再生.
			var action_2_1_2 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100314040, -1 ) );
			SetUpArrowAnimationEvents( action_2_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			// すよよし。引く敵を選択.
			var action_2_1_3 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.SELECT_ENEMY, 900031010, -1 ) );
			// Selects the lower knight, 900031010, that the enemy played in its turn.
			SetupSpellSelectEvents( action_2_1_3 );
			
			// ポップアップを出す
			var action_2_1_4 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_4.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// オゾニーゼ再生
			var action_2_1_5 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100321030, -1 ) );
			SetUpArrowAnimationEvents( action_2_1_5, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			// オゾニーゼ 如劇場の敵を選択.
			var action_2_1_6 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.SELECT_ENEMY, 900031010, -1 ) );
			// Selects the same knight again, as the second spell's target.
			SetupSpellSelectEvents( action_2_1_6 );
			
			// ポップアップを出す
			var action_2_1_7 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_7.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 進化カードからカード詳細を経由して進化.
			SetupEvolveFromDetailPanelEventChain( actions_2_1, 900311020 );
			
			// 待機　
			var action_2_1_14 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.WAIT, -1, -1 ) );
			// SetupEvolveFromDetailPanelEventChain receives actions_2_1 itself, so any actions it
			// enqueues come after action_2_1_7 and before this wait. The ID it is given,
			// 900311020, is the attacker of the next step.
			SetUpWaitAction( action_2_1_14 );
			
			// 進化ウィグロ敵プリンセスに攻撃
			var action_2_1_15 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 900311020, 0 ) );
			// The attacker is 900311020, not the hand card 100314020. It uses target 0 with a
			// DRAG_2 arrow, the leader attack that ends scripted play.
			SetUpArrowAnimationEvents( action_2_1_15, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
			
			// 勝利後用ポップアップ封じりの解除とチュートリアル終了.
			action_2_1_15.OnActionSuccess += DisableSkipAndCloseCurrentDialog;
			
			// ポップアップを出す.
			var action_2_1_16 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Follows the attack whose success ran DisableSkipAndCloseCurrentDialog. This popup is
			// set up as the post-victory step.
			SetupStoryAfterWinPopupAction( action_2_1_16 );
			
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_2_1.Queue ) );
			return totalQueue;
		}


		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			// A single enemy group that only plays the lower knight, with no popup.
			var totalQueue = new Queue<TutorialSingleTurnActions>();

			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();

			// 下級騎士
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 900031010, -1 ) );
			
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			return totalQueue;
		}

	}
}
