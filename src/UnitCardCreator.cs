// Card creation helpers for unit (follower) cards.
using UnityEngine;
using Wizard;

public class UnitCardCreator : CardCreatorBase
{
	// The unit image goes on the hand mesh and both field meshes (normal and evolved).
	public static void SetupUnitCardMaterialToCardMesh(Transform cardObj, CardMaster.CardParameter cardParameter, Material cardMaterial)
	{
		SetupCardMaterialToCardMesh(cardObj, cardMaterial);
	}
}
