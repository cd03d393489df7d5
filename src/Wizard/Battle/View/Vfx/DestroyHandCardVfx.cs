/*
 * Plays the death-type effect on the card, passing 1f as the extra argument, together with the
 * break sound. At 0.1 seconds in, the card leaves the hand view, is hidden and is moved under the
 * cemetery parent. The resource unload runs only after that whole parallel step.
 */
namespace Wizard.Battle.View.Vfx
{
	public class DestroyHandCardVfx : DestroyVfx
	{
		public DestroyHandCardVfx(BattleCardView targetToDestroyView, BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase, global::Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
			: base(targetToDestroyView, resourceMgr)
		{
			FileNamePair destroyEffectFileNames = GetDestroyEffectFileNames(deathTypes);
			Register(ParallelVfxPlayer.Create(new LoadAndPlayEffectVfx(destroyEffectFileNames.ObjectFileName, destroyEffectFileNames.SeFileName, targetToDestroyView.Transform, 1f), InstantVfx.Create(delegate
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BREAK_CHARACTER);
			}), SequentialVfxPlayer.Create(WaitVfx.Create(0.1f), InstantVfx.Create(delegate
			{
				battlePlayerBase.BattleView.HandView.RemoveCardFromView(targetToDestroyView, 0.1f);
				targetToDestroyView.GameObject.SetActive(false);
				targetToDestroyView.Transform.parent = battlePlayerBase.BattleView.CemetaryParent.transform;
			}))));
			Register(CreateUnloadResourceVfx());
		}
	}
}
