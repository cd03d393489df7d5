/*
 * Scripts a fixed story tutorial battle by overriding hooks of TutorialBattleMgrBase. StartOpening
 * applies a preset game state, and the Create methods supply both decks and both opening hands.
 * CreatePlayerActions and CreateEnemyActions return queues of TutorialSingleTurnActions, each
 * holding TutorialActions in the order they must happen, with events that wire in popups, drag
 * arrows, the turn-end finger and the post-victory popup. The two scripts depend on each other:
 * the enemy's dragon targets the imp the player plays, and the player's spell targets the rune the
 * enemy plays, so both queues must be changed together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.View.SharedEvents.GoogleAnalytics;
using Wizard.Battle.Model.Character.Player;

namespace Wizard.Battle.Tutorial
{
	public class StoryTutorialNecromancerBattleMgr : TutorialBattleMgrBase
	{
		public StoryTutorialNecromancerBattleMgr( BattleMgr.IBattleMgrContentsCreator contentsCreator ) : base( contentsCreator ){}
		
		public override void	StartOpening( int FirstAttack )
		{
			base.StartOpening( FirstAttack );
			// Runs after base.StartOpening. The Royal manager passes an identical argument list,
			// while the Witch and Vampire managers each change a single value.
			SetupInitialGameState( true, false, 20, 5, 20, 5, 0, 0, 0, 0, 9, 9, 0, 0, 0, false );
		}

		// チュートリアル番号.
		public override int TutorialNumber { get { return 8; } }
		// プレイヤーのキャラID.
		protected override int PlayerCharaID { get { return 5; } }
		// 敵のキャラID.
		protected override int EnemyCharaID { get { return 24; } }

		// 以下、自分の番のスクリプト
		protected override List<int> CreatePlayerDeck()
		{
			// The deck totals 30 cards: three named cards plus 27 copies of the filler ID
			// 100011010. Adding a named card while keeping 30 means lowering the repeat count.
			var deck = new List<int>();
			deck.Add( 100511020 ); // 福音者
			deck.Add( 100514010 ); // 霊攻撃強化
			deck.Add( 100011020 ); // 一般人
			deck.AddRange( Enumerable.Repeat( 100011010, 27 ) ); // カラのカード
			return deck;
		}
		
		protected override List<int> CreateEnemyDeck()
		{
			// Two named cards plus 28 filler copies, again 30 in total. Both named cards are ones
			// the enemy script plays.
			var deck = new List<int>();
			deck.Add( 100011050 ); // エルフ
			deck.Add( 101011030 ); // 侵略のルーン
			deck.AddRange( Enumerable.Repeat( 100011010, 28 ) ); // カラのカード
			return deck;
		}

		protected override List<int> CreateInitialPlayerHand()
		{
			// The imp is the second card the player plays in turn 1. It is also the target named
			// in the enemy's dragon play.
			return new List<int>{ 100521020 };	// インプ
		}
		
		protected override List<int> CreateInitialEnemyHand()
		{
			// This dragon is played in the enemy's second scripted group, with the imp's ID as its
			// target.
			return new List<int>{ 101024030 };	// 中ボスレッドドラゴン
		}

		
		/// <summary>
		/// The queue holds three groups even though the script comments name only two turns. The
		/// middle group, with the attacks on the elf and on the enemy leader, is a separate entry.
		/// The order of the Enqueue calls at the end sets the order in which groups are used.
		/// </summary>
		protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
		{
			var totalQueue = new Queue<TutorialSingleTurnActions>();
			
			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();

			// 福音者.
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// Entering this action does not show the popup. It only subscribes
			// CreateTutorialPopupVfx to OnAfterPlayerTurnStart, so the popup appears once the
			// player's turn has started. Mid-turn popups such as action_1_2_3 instead create it
			// directly through OnBecomeCurrentActionFunc.
			action_1_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// The menu button is revealed only when this first popup succeeds.
			action_1_1_1.OnActionSuccess += ShowMenuButton;

			var action_1_1_2 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100511020, -1 ) );
			// In these scripts PLAY actions pass true and ATTACK actions pass false. DRAG_2 arrows
			// appear only on attacks whose target is 0.
			SetUpArrowAnimationEvents( action_1_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			var action_1_1_3 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.WAIT, -1, -1 ) );
			SetUpWaitAction( action_1_1_3 );

			var action_1_1_4 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100521020, -1 ) );
			SetUpArrowAnimationEvents( action_1_1_4, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			var action_1_1_5 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.WAIT, -1, -1 ) );
			// After this wait succeeds, the next statement points a finger at the turn-end button
			// and subscribes HideFingerAnimation to OperateMgr.OnTurnEnd, so the finger is removed
			// when the turn ends.
			SetUpWaitAction( action_1_1_5 );
			
			// 終了ボタン
			action_1_1_5.OnActionSuccess += ()=>{ ShowFingerAnimationOnTurnEndButton(); OperateMgr.OnTurnEnd += HideFingerAnimation; };
			
			// 敵に攻撃.
			var actions_1_2 = new CustomQueue<TutorialAction>();
			// ポップアップを出す
			var action_1_2_1 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_1_2_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// 福音者攻撃.
			var action_1_2_2 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 100511020, 100011050 ) );
			// The second constructor argument is the attack target: the elf that the enemy plays
			// in its first scripted group.
			SetUpArrowAnimationEvents( action_1_2_2, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );			
			// ポップアップを出す
			var action_1_2_3 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_1_2_3.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			// インプで敵プリンセスに攻撃.
			var action_1_2_4 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 100521020, 0 ) );
			// A target of 0 is used on every attack whose comment describes hitting the enemy
			// princess, and each of those attacks gets a DRAG_2 arrow.
			SetUpArrowAnimationEvents( action_1_2_4, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
			var action_1_2_5 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.WAIT, -1, -1 ) );
			SetUpWaitAction( action_1_2_5 );
			
			// 終了ボタン
			action_1_2_5.OnActionSuccess += ()=>{ ShowFingerAnimationOnTurnEndButton(); };
			
			// 2ターン目.
			var actions_2_1 = new CustomQueue<TutorialAction>();
			// ポップアップを出す
			var action_2_1_1 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_1.OnBecomeCurrentAction += ()=>{ BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };
			// 霊攻撃強化.
			var action_2_1_2 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100514010, -1 ) );
			SetUpArrowAnimationEvents( action_2_1_2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			// 霊攻撃強化。引く敵を選択.
			var action_2_1_3 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.SELECT_ENEMY, 101011030, -1 ) );
			// The spell's target is the rune that the enemy plays in its second scripted group, so
			// this step only makes sense after that enemy action has run.
			SetupSpellSelectEvents( action_2_1_3 );
			// ポップアップを出す
			var action_2_1_4 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			action_2_1_4.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx(); };
			
			// インプで敵プリンセスに攻撃.
			var action_2_1_5 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.ATTACK, 900511040, 0 ) );
			// ID 900511040 appears in neither deck list nor opening hand, so the attacker is not
			// the imp's hand ID 100521020.
			SetUpArrowAnimationEvents( action_2_1_5, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
			
			// 勝利後用ポップアップ封じりの解除とチュートリアル終了.
			action_2_1_5.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

			// ポップアップを出す
			var action_2_1_6 = actions_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// DisableSkipAndCloseCurrentDialog is attached to the success of the final attack,
			// action_2_1_5, so it runs before this popup. SetupStoryAfterWinPopupAction then turns
			// this popup into the post-victory step that ends the script.
			SetupStoryAfterWinPopupAction( action_2_1_6 );
			
			// Groups are consumed in the order enqueued, so reordering these three calls reorders
			// the scripted turns.
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_2.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_2_1.Queue ) );
			return totalQueue;
		}


		/// <summary>
		/// Two enemy groups: first the elf, then the dragon, a popup and the rune.
		/// </summary>
		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			var totalQueue = new Queue<TutorialSingleTurnActions>();

			// 1ターン目.
			var actions_1_1 = new CustomQueue<TutorialAction>();

			// エルフ
			var action_1_1_1 = actions_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100011050, -1 ) );
			
			// 2ターン目.
			var actions_1_2 = new CustomQueue<TutorialAction>();
			// FDP
			var action_1_2_1 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 101024030, 100521020 ) );
			// ポップアップを出す.
			var action_1_2_2 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP, -1, -1 ) );
			// This popup completes itself. CreateTutorialPopupVfx receives a callback that invokes
			// the action's own OnActionSuccess, so the enemy script moves on without player input.
			action_1_2_2.OnBecomeCurrentActionFunc += ()=>{ return CreateTutorialPopupVfx( 0.5f, ()=>{ action_1_2_2.OnActionSuccess.Call(); } ); } ;
			// 侵略のルーン.
			var action_1_2_3 = actions_1_2.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 101011030, -1 ) );

			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_1.Queue ) );
			totalQueue.Enqueue( new TutorialSingleTurnActions( actions_1_2.Queue ) );
			return totalQueue;
		}


	}
}
