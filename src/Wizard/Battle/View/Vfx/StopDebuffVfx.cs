/*
 * Stops the STT_LOOP_DOWN_1 loop, then refreshes health and attack together and waits 0.2 seconds.
 * For a dead card the parallel step is still registered but left empty, so only the stop and the
 * wait remain.
 */
namespace Wizard.Battle.View.Vfx
{
	public class StopDebuffVfx : SequentialVfxPlayer
	{
		public StopDebuffVfx(BattleCardView targetCardView, BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead)
		{
			ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();
			if (!isDead)
			{
				parallelVfxPlayer.Register(new RefreshHealthVfx(targetCardView, parameterChangeInfo.currentHealth, parameterChangeInfo.maxHealth, parameterChangeInfo.baseHealth));
				parallelVfxPlayer.Register(new RefreshAttackVfx(targetCardView, parameterChangeInfo.currentAtk, parameterChangeInfo.maxAtk, false));
			}
			Register(InstantVfx.Create(delegate
			{
				GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_DOWN_1, targetCardView.CardWrapObject);
			}));
			Register(parallelVfxPlayer);
			Register(WaitVfx.Create(0.2f));
		}
	}
}
