// Runs one side's actions (play, attack, evolution) and tells its subscribers when an evolution and when an action has finished.
using System;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle
{
	public class ActionProcessor
	{
		public event Func<VfxBase> OnAfterEvolution;
		public event Func<VfxBase> OnEnd;

		// Runs an action and then the end subscribers (e.g. the battle judging its result), in that order.
		public VfxBase Process(Func<VfxBase> action)
		{
			var result = SequentialVfxPlayer.Create();
			if (action != null)
			{
				result.Register(action());
			}
			result.Register(OnEnd.GetAllFuncVfxResults());
			return result;
		}

		// Runs an evolution, then the after-evolution subscribers, then the end subscribers.
		public VfxBase ProcessEvolution(Func<VfxBase> evolution)
		{
			return Process(() =>
			{
				var result = SequentialVfxPlayer.Create();
				if (evolution != null)
				{
					result.Register(evolution());
				}
				result.Register(OnAfterEvolution.GetAllFuncVfxResults());
				return result;
			});
		}
	}
}
