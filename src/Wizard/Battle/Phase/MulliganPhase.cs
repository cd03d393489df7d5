// Mulligan of a battle without a network opponent: both sides draw the opening hand, the AI swaps its cards, the player's
// drags mark cards to give back, and the battle starts when the player submits (at once when there is no mulligan screen).
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.Mulligan;
using Wizard.Battle.Tutorial;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	public class MulliganPhase : IPhase
	{
		public const int FIRST_HAND_COUNT = 3;

		protected readonly BattleMgrBase _battleMgr;
		private bool _isSetup;
		private bool _isStarted;
		private readonly bool _drawFirstHand;
		private readonly bool _keepHand;
		private bool _hasMulliganScreen;
		private MulliganOperateControl _operateControl;

		// drawFirstHand=false keeps the hands as they are (scripted battles deal their own); keepHand=true submits at once (recovered battles).
		public MulliganPhase(BattleMgrBase battleMgr, bool drawFirstHand = true, bool keepHand = false)
		{
			_battleMgr = battleMgr;
			_drawFirstHand = drawFirstHand;
			_keepHand = keepHand;
		}

		public virtual VfxBase Setup()
		{
			_isSetup = true;
			var seq = SequentialVfxPlayer.Create();
			IMulliganMgr mulliganMgr = _battleMgr.m_MulliganMgr;
			MulliganInfoControl info = (_battleMgr.m_BtlUIContainer != null) ? _battleMgr.m_BtlUIContainer.GetComponentInChildren<MulliganInfoControl>() : null;
			_hasMulliganScreen = _drawFirstHand && info != null && !(mulliganMgr is NullMulliganMgr);
			if (_hasMulliganScreen)
			{
				seq.Register(mulliganMgr.InitMulligan(info, _battleMgr.BattlePlayer.PlayerBattleView));
				// A tutorial's steps begin with the mulligan (its first step waits for the screen to open).
				var tutorial = _battleMgr as TutorialBattleMgrBase;
				if (tutorial != null)
				{
					tutorial.SetupNextTurnActions();
				}
				seq.Register(mulliganMgr.MulliganStartDraw(_battleMgr.BattlePlayer, _battleMgr.BattleEnemy, _battleMgr.m_FirstFlg, _battleMgr.SkillProcessor));
				seq.Register(JoinHandView(_battleMgr.BattlePlayer));
				seq.Register(JoinHandView(_battleMgr.BattleEnemy));
				info.Show(MulliganInfoControl.ViewType.Player);
				_operateControl = (tutorial != null) ? new TutorialMulliganOperateControl(mulliganMgr.PlayerMlgCtrl, tutorial) : new MulliganOperateControl(mulliganMgr.PlayerMlgCtrl);
			}
			else
			{
				seq.Register(DrawFirstHand(_battleMgr.BattlePlayer));
				seq.Register(DrawFirstHand(_battleMgr.BattleEnemy));
			}
			if (_battleMgr.m_EnemyAI != null)
			{
				var abandon = new List<BattleCardBase>();
				_battleMgr.m_EnemyAI.Mulligan(abandon, _battleMgr.BattleEnemy, _battleMgr.BattlePlayer);
				SwapCards(_battleMgr.BattleEnemy, abandon);
			}
			return seq;
		}

		private VfxBase DrawFirstHand(BattlePlayerBase player)
		{
			int count = FIRST_HAND_COUNT - player.HandCardList.Count;
			if (!_drawFirstHand || count <= 0)
			{
				return NullVfx.GetInstance();
			}
			var drawn = player.DrawDeckToHand(count, _battleMgr.SkillProcessor).Vfx;
			return SequentialVfxPlayer.Create(drawn, JoinHandView(player));
		}

		// The opening hand joins the hand view, as a turn's draw does.
		internal static VfxBase JoinHandView(BattlePlayerBase player)
		{
			return InstantVfx.Create(() => player.BattleView.HandView.AddCardsToView(player.HandCardList.Select(c => c.BattleCardView), 0f));
		}

		// The swapped cards go back into the deck and as many new ones are drawn from the top.
		private void SwapCards(BattlePlayerBase player, IList<BattleCardBase> abandon)
		{
			var positions = new List<int>();
			foreach (BattleCardBase card in abandon)
			{
				positions.Add(player.HandCardList.IndexOf(card));
			}
			for (int i = 0; i < abandon.Count && player.DeckCardList.Count > 0; i++)
			{
				if (positions[i] < 0)
				{
					continue;
				}
				BattleCardBase drawn = player.DeckCardList[0];
				player.DeckCardList.RemoveAt(0);
				player.HandCardList[positions[i]] = drawn;
				player.DeckCardList.Add(abandon[i]);
			}
			if (BattleMgrBase.isRandomDraw)
			{
				player.ShuffleDeck(_battleMgr.m_stableRandom);
			}
			player.CallRecordingMulligan(abandon, positions);
		}

		// The player's drags on the opening hand, until the submit.
		protected void UpdateOperation()
		{
			if (_operateControl != null && !_battleMgr.IsMulliganSubmitted)
			{
				_battleMgr.VfxMgr.RegisterImmediateVfx(_operateControl.Update(_battleMgr.m_BattleCamera.m_Camera));
			}
		}

		public virtual VfxWith<IPhase> Update(float dt)
		{
			UpdateOperation();
			if (!_isSetup || _isStarted || !_battleMgr.VfxMgr.IsEnd)
			{
				return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
			}
			if (!_battleMgr.IsMulliganSubmitted && (_keepHand || !_hasMulliganScreen))
			{
				_battleMgr.MulliganSubmit();
			}
			if (!_battleMgr.IsMulliganSubmitted)
			{
				return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
			}
			_isStarted = true;
			var seq = SequentialVfxPlayer.Create();
			seq.Register(_battleMgr.m_MulliganMgr.CompleteMulligan(_battleMgr));
			seq.Register(_battleMgr.StartBattle());
			return new VfxWith<IPhase>(seq, null);
		}

		public virtual VfxBase Teardown()
		{
			return InstantVfx.Create(() => _battleMgr.BattlePlayer.UpdateHandCardsPlayability(false));
		}

		public virtual void Pause()
		{
		}
	}
}
