/*
 * Scripts another story tutorial battle through the same TutorialBattleMgrBase hooks: a preset
 * game state, fixed decks and player hand, and queues of scripted actions per turn. The player has
 * two scripted groups: turn 1 plays the knight and the ordinary person, and turn 2 plays the
 * counter spell, then the knight attacks the enemy leader and the post-victory popup follows. The
 * enemy has one group, in which its dragon play targets the ordinary person and a popup completes
 * itself. CreateInitialEnemyHand is not overridden in this manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Wizard.Battle.View.Vfx;
//using Wizard.Battle.View.View;
using Wizard.Battle.View.SharedEvents.GoogleAnalytics;
using Wizard.Battle.Model.Character.Player;
using Wizard.Battle.Model.Cards;

namespace Wizard.Battle.Tutorial
{
	public class StoryTutorialRoyalBattleMgr : TutorialBattleMgrBase
	{
		public StoryTutorialRoyalBattleMgr( BattleMgr.IBattleMgrContentsCreator contentsCreator ) : base( contentsCreator ){}
		
		public override void	StartOpening( int FirstAttack )
		{
			base.StartOpening( FirstAttack );
			// Same argument list as the Necromancer manager.
			SetupInitialGameState( true, false, 20, 5, 20, 5, 0, 0, 0, 0, 9, 9, 0, 0, 0, false );
		}

		// チュートリアル番号.
		public override int TutorialNumber { get { return 5; } }
		// プレイヤーのキャラID.
		protected override int PlayerCharaID { get { return 2; } }
		// 敵のキャラID.
		protected override int EnemyCharaID { get { return 19; } }
		
		// 以下、自分の番のスクリプト
		protected override List<int> CreatePlayerDeck()
		{
			// Two named cards plus 28 filler copies make a 30-card deck.
			var deck = new List<int>();
			deck.Add( 100211050 ); // 騎士
			deck.Add( 100222010 ); // 超反撃
			deck.AddRange( Enumerable.Repeat( 100011010, 28 ) ); // カラのカード
			return deck;
		}
		
		protected override List<int> CreateEnemyDeck()
		{
			var deck = new List<int>();
			// The dragon comes first, followed by 29 filler copies, for 30 cards in total.
			deck.Add( 101024030 ); // 中ボスレッドドラゴン
			deck.AddRange( Enumerable.Repeat( 100011010, 29 ) ); // カラのカード
			return deck;
		}

		protected override List<int> CreateInitialPlayerHand()
		{
			// The ordinary person starts in hand, is played in turn 1, and is the target ID in the
			// enemy's dragon play.
			return new List<int>{ 100011020 };	// 一般人
		}
		

		/// <summary>
		/// Only two groups here, one for each scripted player turn, enqueued in play order at the
		/// end.
		/// </summary>
		protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
		{
			var totalQueue = new Queue<TutorialSingleTurnActions>();
			
			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();
			
			// ポップアップを出す.
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The opening popup waits for OnAfterPlayerTurnStart instead of appearing as soon as
			// this action becomes current.
			action_1_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// The menu button is shown only after this first popup succeeds.
			action_1_1_1.OnActionSuccess += ShowMenuButton;
			
			// 騎士
			var action_1_1_2 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100211050, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す.
			var action_1_1_3 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// A mid-turn popup, created immediately when this action becomes current.
			action_1_1_3.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 一般人
			var action_1_1_4 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100011020, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_4, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// wait時にターン終了ボタン
			var action_1_1_5 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.WAIT, -1, -1 ) );
			SetUpWaitAction( action_1_1_5 );
			// After the wait, a finger points at the turn-end button, and the OnTurnEnd
			// subscription hides it again when the turn ends.
			action_1_1_5.OnActionSuccess += ()=>{ ShowFingerAnimationOnTurnEndButton(); OperateMgr.OnTurnEnd += HideFingerAnimation; };
			
			// 2ターン目.
			var actions_2_1 = new CustomQueue<TutorialAction>();
			// ポップアップを出す.
			var action_2_1_1 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The same deferred opening popup, now for turn 2.
			action_2_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// 超反撃
			var action_2_1_2 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100222010, -1 ) );
			SetUpArrowAnimationEvents( action_2_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す
			var action_2_1_3 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_3.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 騎士で敵プリンセスに攻撃.
			var action_2_1_4 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 100211050, 0 ) );
			// Target 0 with a DRAG_2 arrow, the pairing these scripts use for attacks on the enemy
			// leader.
			SetUpArrowAnimationEvents( action_2_1_4, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
			
			// 勝利後用ポップアップ封じりの解除とチュートリアル終了.
			action_2_1_4.OnActionSuccess += DisableSkipAndCloseCurrentDialog;
			
			// ポップアップを出す.
			var action_2_1_5 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The final attack's success has already run DisableSkipAndCloseCurrentDialog. This
			// last popup is set up as the post-victory step.
			SetupStoryAfterWinPopupAction( action_2_1_5 );
			
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_2_1.Queue ) );
			return totalQueue;
		}


		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			var totalQueue = new Queue<TutorialSingleTurnActions>();
			
			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();
			// FDP
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 101024030, 100011020 ) );
			// ポップアップを出す.
			var action_1_1_2 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The preceding PLAY names 100011020, the player's opening-hand card, as its target.
			// This popup then calls its own OnActionSuccess through the callback given to
			// CreateTutorialPopupVfx, so the enemy turn finishes without player input.
			action_1_1_2.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx( 0.5f, ()=>{ action_1_1_2.OnActionSuccess.Call(); } ); } ;
			
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			return totalQueue;
		}

	}
}
