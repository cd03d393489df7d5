// Card creation helpers for field (amulet) cards.
using UnityEngine;
using Wizard;

public class FieldCardCreator : CardCreatorBase
{
	// The amulet image goes on the hand mesh and the field mesh.
	public static void SetupFieldCardMaterialToCardMesh(Transform cardObj, CardMaster.CardParameter cardParameter, Material cardMaterial)
	{
		SetupCardMaterialToCardMesh(cardObj, cardMaterial);
	}
}
