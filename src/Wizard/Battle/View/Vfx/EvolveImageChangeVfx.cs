// Swaps an evolving unit's card image for its evolved image (loads the evolved material, then puts it on the card mesh).
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class EvolveImageChangeVfx : SequentialVfxPlayer
	{
		public EvolveImageChangeVfx(BattleCardBase card, IBattleResourceMgr resourceMgr)
		{
			var param = card.BaseParameter;
			Register(resourceMgr.LoadAsset(param.BaseCardId.ToString(), Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial, () =>
			{
				Material material = Cute.ResourcesManager.FindCardMaterial(param.CardId, Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial, true);
				var view = card.BattleCardView;
				if (material == null || view == null || view.GameObject == null)
				{
					return;
				}
				Transform cardObj = view.GameObject.transform.FindChild("CardObj");
				if (cardObj != null)
				{
					UnitCardCreator.SetupUnitCardMaterialToCardMesh(cardObj, param, material);
				}
			}));
		}
	}
}
