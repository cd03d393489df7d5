/*
 * Starts the STT_LOOP_DOWN_1 loop on the card first, then refreshes health and attack together
 * from the change info, then waits 0.2 seconds. The parallel step is built before the start step
 * but registered after it.
 */
namespace Wizard.Battle.View.Vfx
{
	public class StartDebuffVfx : SequentialVfxPlayer
	{
		public StartDebuffVfx(BattleCardView targetCardView, BattleCardBase.ParameterChangeInfo parameterChangeInfo)
		{
			ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();
			parallelVfxPlayer.Register(new RefreshHealthVfx(targetCardView, parameterChangeInfo.currentHealth, parameterChangeInfo.maxHealth, parameterChangeInfo.baseHealth));
			parallelVfxPlayer.Register(new RefreshAttackVfx(targetCardView, parameterChangeInfo.currentAtk, parameterChangeInfo.maxAtk, false));
			Register(InstantVfx.Create(delegate
			{
				GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_DOWN_1, targetCardView.CardWrapObject);
			}));
			Register(parallelVfxPlayer);
			Register(WaitVfx.Create(0.2f));
		}
	}
}
