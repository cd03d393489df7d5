// A card shown in the deck editor: its scene object, card id and owned count; its info labels can be hidden (e.g. while it is dragged).
using UnityEngine;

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
}
