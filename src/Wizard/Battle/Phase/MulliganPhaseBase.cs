// Stands for the common mulligan phase with a mulligan screen: the manager draws the opening hands, the screen opens, and the touch control runs until the subclass ends the mulligan.
using Wizard.Battle.Mulligan;
using Wizard.Battle.Touch;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	/// <summary>
	/// Setup reads _mulliganMgr, so a subclass must call Initialize before Setup runs. The phase
	/// never returns a next phase from Update; the mulligan has to be ended from outside this
	/// class.
	/// </summary>
	public abstract class MulliganPhaseBase : IPhase
	{
		protected readonly BattleMgrBase _battleMgr;
		protected MulliganMgrBase _mulliganMgr;
		protected MulliganOperateControl _operateControl;
		private MulliganTouchControl _touchControl;
		private bool _isPaused;

		protected MulliganPhaseBase(BattleMgrBase battleMgr)
		{
			_battleMgr = battleMgr;
		}

		protected void Initialize(MulliganMgrBase mulliganMgr)
		{
			_mulliganMgr = mulliganMgr;
		}

		public virtual VfxBase Setup()
		{
			var seq = SequentialVfxPlayer.Create();
			MulliganInfoControl info = (_battleMgr.m_BtlUIContainer != null) ? _battleMgr.m_BtlUIContainer.GetComponentInChildren<MulliganInfoControl>() : null;
			// Steps run in this order: the screen is initialised, the opening hands are drawn, and
			// then both hands join their views, so the views receive the cards that were just
			// drawn.
			seq.Register(_mulliganMgr.InitMulligan(info, _battleMgr.BattlePlayer.PlayerBattleView));
			seq.Register(_mulliganMgr.MulliganStartDraw(_battleMgr.BattlePlayer, _battleMgr.BattleEnemy, _battleMgr.m_FirstFlg, _battleMgr.SkillProcessor));
			seq.Register(MulliganPhase.JoinHandView(_battleMgr.BattlePlayer));
			seq.Register(MulliganPhase.JoinHandView(_battleMgr.BattleEnemy));
			// If the UI container has no MulliganInfoControl, the info is not shown and no operate
			// control is made. The touch control below is still created.
			if (info != null)
			{
				ShowMulliganInfo();
				_operateControl = CreateMulliganOperateControl();
			}
			_touchControl = new MulliganTouchControl(_battleMgr.BattlePlayer, _battleMgr.m_BattleCamera, _battleMgr.m_DetailMgr);
			return seq;
		}

		/// <summary>
		/// This is overridable so a subclass can supply its own operate control. The default wraps
		/// the manager's player mulligan control.
		/// </summary>
		protected virtual MulliganOperateControl CreateMulliganOperateControl()
		{
			return new MulliganOperateControl(_mulliganMgr.PlayerMlgCtrl);
		}

		protected virtual void ShowMulliganInfo()
		{
			_mulliganMgr.GetMulliganInfo().Show(MulliganInfoControl.ViewType.Player);
		}

		public virtual VfxWith<IPhase> Update(float dt)
		{
			// While paused, or after Teardown clears the touch control, Update forwards nothing.
			// Nothing here ever resets the pause flag.
			VfxBase vfx = (_isPaused || _touchControl == null) ? NullVfx.GetInstance() : _touchControl.Update(dt);
			// The touch control may return null, so null is replaced by NullVfx.
			return new VfxWith<IPhase>(vfx ?? NullVfx.GetInstance(), null);
		}

		public virtual VfxBase Teardown()
		{
			// Clearing the control stops Update from passing touches on after teardown.
			_touchControl = null;
			return InstantVfx.Create(() => _battleMgr.BattlePlayer.UpdateHandCardsPlayability(false));
		}

		public virtual void Pause()
		{
			_isPaused = true;
		}
	}
}
