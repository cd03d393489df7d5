/*
 * After the base setup, one instant step hides the card and moves it under the cemetery parent,
 * then the resource unload is queued; only evolved cards get a real unload.
 */
namespace Wizard.Battle.View.Vfx
{
	public class DestroyActionCardVfx : DestroyVfx
	{
		public DestroyActionCardVfx(BattleCardView targetToDestroyView, BattlePlayerBase battlePlayerBase, global::Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
			: base(targetToDestroyView, resourceMgr)
		{
			Register(InstantVfx.Create(delegate
			{
				targetToDestroyView.GameObject.SetActive(false);
				targetToDestroyView.Transform.parent = battlePlayerBase.BattleView.CemetaryParent.transform;
			}));
			Register(CreateUnloadResourceVfx());
		}
	}
}
