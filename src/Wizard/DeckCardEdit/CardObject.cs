// A card shown in the deck editor or the card list: its scene object, card id and count (copies in the deck, or owned);
// its info labels can be hidden (e.g. while it is dragged).
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class CardObject
	{
		public int ids;
		public int cardNum;
		public GameObject CardObj;

		public CardObject(GameObject cardObj, int id, int num)
		{
			CardObj = cardObj;
			ids = id;
			cardNum = num;
		}

		// Shows or hides the card's info labels (count, name …).
		public void ActiveCardInfo(bool active)
		{
			if (CardObj == null)
			{
				return;
			}
			foreach (var label in CardObj.GetComponentsInChildren<UILabel>(true))
			{
				label.enabled = active;
			}
		}

		// Draws the card with its own texture instead of the material it was made with.
		public void ResetMaterial()
		{
			UITexture texture = CardObj.GetComponent<UITexture>();
			if (texture != null && texture.material != null)
			{
				Texture tex = texture.material.mainTexture;
				texture.material = null;
				texture.mainTexture = tex;
			}
		}
	}
}
