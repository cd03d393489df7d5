/*
 * Scripts a two-turn story tutorial battle using the TutorialBattleMgrBase hooks. In turn 1 the
 * player plays the ordinary person; the enemy answers by playing the lower knight. In turn 2 the
 * ordinary person attacks that knight, the player plays the hand card and then the vampire from
 * the deck, with a popup after each step, and the vampire's attack on the enemy leader leads into
 * the post-victory popup. The enemy's single group contains no popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.View.SharedEvents.GoogleAnalytics;
using Wizard.Battle.Model.Character.Player;

namespace Wizard.Battle.Tutorial
{
	public class StoryTutorialVampireBattleMgr : TutorialBattleMgrBase
	{
		public StoryTutorialVampireBattleMgr( BattleMgr.IBattleMgrContentsCreator contentsCreator ) : base( contentsCreator ){}
		
		public override void	StartOpening( int FirstAttack )
		{
			base.StartOpening( FirstAttack );
			// The third argument is 12 here, where the other story managers pass 20. Every other
			// argument matches the Necromancer and Royal lists.
			SetupInitialGameState( true, false, 12, 5, 20, 5, 0, 0, 0, 0, 9, 9, 0, 0, 0, false );
		}

		// チュートリアル番号.
		public override int TutorialNumber { get { return 9; } }
		// プレイヤーのキャラID.
		protected override int PlayerCharaID { get { return 6; } }
		// 敵のキャラID.
		protected override int EnemyCharaID { get { return 2; } }
		
		// 以下、自分の番のスクリプト
		protected override List<int> CreatePlayerDeck()
		{
			// Two named cards plus 28 filler copies, 30 in total. Both named cards are played by
			// the player script.
			var deck = new List<int>();
			deck.Add( 100011020 ); // 一般人
			deck.Add( 100611050 ); // 吸血鬼
			deck.AddRange( Enumerable.Repeat( 100011010, 28 ) ); // カラのカード
			return deck;
		}

		protected override List<int> CreateEnemyDeck()
		{
			var deck = new List<int>();
			// The lower knight is the enemy's only scripted play and the target of the player's
			// first attack in turn 2.
			deck.Add( 900031010 ); // 下級騎士
			deck.AddRange( Enumerable.Repeat( 100011010, 29 ) ); // カラのカード
			return deck;
		}
		
		protected override List<int> CreateInitialPlayerHand()
		{
			// This opening-hand card is played in turn 2, after the attack on the knight and
			// before the vampire.
			return new List<int>{ 100624010 };	// 黒のひいてき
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
			// Defers the opening popup until OnAfterPlayerTurnStart fires.
			action_1_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			action_1_1_1.OnActionSuccess += ShowMenuButton;
			
			// 一般人
			var action_1_1_2 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100011020, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す.
			var action_1_1_3 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Turn 1 has no WAIT action, so the turn-end finger is attached to the success of this
			// popup instead.
			action_1_1_3.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// wait時にターン終了ボタン
			action_1_1_3.OnActionSuccess += ()=>{ ShowFingerAnimationOnTurnEndButton(); OperateMgr.OnTurnEnd += HideFingerAnimation; };
			
			
			// 2ターン目
			var actions_2_1 = new CustomQueue<TutorialAction>();
			
			// ポップアップを出す.
			var action_2_1_1 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// The same deferred opening popup for turn 2.
			action_2_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// 一般人攻撃
			var action_2_1_2 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 100011020, 900031010 ) );
			// The attack target is the lower knight the enemy played. It uses DRAG_1, like the
			// other attacks here that do not target 0.
			SetUpArrowAnimationEvents( action_2_1_2, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す
			var action_2_1_3 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_3.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 黒のヒイテキ　出す
			var action_2_1_4 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100624010, -1 ) );
			// Played from the opening hand. The popup that follows must succeed before the vampire
			// step becomes current.
			SetUpArrowAnimationEvents( action_2_1_4, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す
			var action_2_1_5 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_5.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 吸血鬼　出す
			var action_2_1_6 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100611050, -1 ) );
			// The vampire's ID comes from the player deck, not the opening hand.
			SetUpArrowAnimationEvents( action_2_1_6, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			
			// ポップアップを出す
			var action_2_1_7 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_7.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// 吸血鬼攻撃
			var action_2_1_8 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 100611050, 0 ) );
			// Target 0 with DRAG_2: the attack on the enemy leader that ends the scripted play.
			SetUpArrowAnimationEvents( action_2_1_8, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
			
			// 勝利後用ポップアップ封じりの解除とチュートリアル終了.
			action_2_1_8.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

			// ポップアップを出す
			var action_2_1_9 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Follows the attack whose success ran DisableSkipAndCloseCurrentDialog. This popup is
			// set up as the post-victory step.
			SetupStoryAfterWinPopupAction( action_2_1_9 );
			
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_2_1.Queue ) );
			return totalQueue;
		}


		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			// A single enemy group that only plays the lower knight. It has no POPUP action, so
			// nothing is shown during this enemy turn.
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
