// The main phase of a battle: the battle log is attached and the touch control handles the player's operations every frame.
using Wizard.Battle.UI;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
	/// <summary>
	/// Setup clears the pause flag and, as a deferred effect, attaches the battle log and refreshes
	/// which hand cards can be played. Update hands each frame to the touch control unless the
	/// phase is paused, the battle has ended or there is no touch control. It never names a next
	/// phase, so leaving this phase is decided elsewhere. Teardown resets the touch control and
	/// hides the log.
	/// </summary>
	public class MainPhase : IPhase
	{
		protected readonly BattleMgrBase _battleMgr;
		protected readonly BattleLogManager _logManager;
		private bool _isPaused;

		public MainPhase(BattleMgrBase battleManager, BattleLogManager logManager)
		{
			_battleMgr = battleManager;
			_logManager = logManager;
		}

		public virtual VfxBase Setup()
		{
			_isPaused = false;
			return InstantVfx.Create(() =>
			{
				if (_logManager != null && _battleMgr.m_BtlUIContainer != null)
				{
					_logManager.SetUp(_battleMgr.m_BtlUIContainer.transform, _battleMgr, _battleMgr.OperateMgr, _battleMgr.BattlePlayer);
				}
				_battleMgr.BattlePlayer.UpdateHandCardsPlayability(false);
			});
		}

		public virtual VfxWith<IPhase> Update(float dt)
		{
			VfxBase vfx = (_isPaused || _battleMgr.IsBattleEnd || _battleMgr.TouchControl == null) ? NullVfx.GetInstance() : _battleMgr.TouchControl.Update(dt);
			// A null next phase keeps the battle in this phase, and a null effect from the touch
			// control becomes the empty effect.
			return new VfxWith<IPhase>(vfx ?? NullVfx.GetInstance(), null);
		}

		public virtual VfxBase Teardown()
		{
			return InstantVfx.Create(() =>
			{
				if (_battleMgr.TouchControl != null)
				{
					_battleMgr.TouchControl.ResetDetail();
				}
				if (_logManager != null)
				{
					_logManager.HideLog();
				}
			});
		}

		public virtual void Pause()
		{
			// Only Setup clears this flag again.
			_isPaused = true;
		}
	}
}
