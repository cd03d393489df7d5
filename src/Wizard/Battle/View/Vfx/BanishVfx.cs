// A field card is banished: the banish effect plays at it, it is hidden under the banish parent and leaves the field view.
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class BanishVfx : DestroyVfx
	{
		public BanishVfx(BattleCardView targetView, BattlePlayerBase battlePlayerBase, IBattleResourceMgr resourceMgr)
			: base(targetView, resourceMgr)
		{
			var deathTypes = new BattleCardBase.DeathTypes();
			deathTypes.banishDestroy = true;
			var fileNamePair = GetDestroyEffectFileNames(deathTypes);
			Register(new LoadAndPlayEffectVfx(fileNamePair.ObjectFileName, fileNamePair.SeFileName, targetView.Transform, 0.5f));
			Register(InstantVfx.Create(() =>
			{
				targetView.GameObject.SetActive(false);
				targetView.Transform.parent = battlePlayerBase.BattleView.BanishParent.transform;
				battlePlayerBase.BattleView.InPlayView.RemoveCardFromView(targetView, 0.1f);
			}));
			Register(CreateUnloadResourceVfx());
		}
	}
}
