/*
 * Destroys a card with the fixed cmn_card_destroy_1 effect whatever its death type. It then hides
 * the card, moves it under the cemetery parent, waits 0.1 seconds and queues the resource unload.
 */
namespace Wizard.Battle.View.Vfx
{
	public class DestroyOverflowCard : DestroyVfx
	{
		public DestroyOverflowCard(BattleCardView targetToDestroyView, BattlePlayerBase battlePlayerBase, global::Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
			: base(targetToDestroyView, resourceMgr)
		{
			FileNamePair fileNamePair = new FileNamePair("cmn_card_destroy_1");
			Register(new LoadAndPlayEffectVfx(fileNamePair.ObjectFileName, fileNamePair.SeFileName, targetToDestroyView.Transform));
			Register(InstantVfx.Create(delegate
			{
				targetToDestroyView.GameObject.SetActive(false);
				targetToDestroyView.Transform.parent = battlePlayerBase.BattleView.CemetaryParent.transform;
			}));
			Register(WaitVfx.Create(0.1f));
			Register(CreateUnloadResourceVfx());
		}
	}
}
