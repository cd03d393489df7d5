/*
 * Loads a battle effect, then runs whatever follow-up step the caller's callback builds from it;
 * the wait step holds the sequence until loading reports completion.
 */
using System;
using Cute;
using Wizard.Battle.Resource;
namespace Wizard.Battle.View.Vfx {
	public class BattleEffectPlaybackVfx : SequentialVfxPlayer
	{
		public BattleEffectPlaybackVfx(string effectPath, EffectMgr.EngineType engineType, string sePath, Func<EffectBattle, VfxBase> loadEndCallback)
		{
			WaitCallbackVfx waitCallbackVfx = new WaitCallbackVfx();

			VfxBase loadVfx = BattleMgrBase.GetIns().BattleResourceMgr.LoadAndCreateEffectBattleInstance(effectPath,engineType, sePath, (eb) =>
			{
				// Registered from inside the load callback, so the extra step is appended after
				// the wait step and plays once loading ends.
				VfxBase additionalVfx = loadEndCallback.Call(eb);
				waitCallbackVfx.Callback();
				Register(additionalVfx);
			});

			Register(loadVfx);
			Register(waitCallbackVfx);
		}
	}
}
