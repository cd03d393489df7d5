// An ordered list of the deck editor's cards (the deck or the current collection page), looked up by card id, slot index or scene object.
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class CardObjectList
	{
		readonly List<CardObject> m_cards = new List<CardObject>();

		public List<CardObject> Cards { get { return m_cards; } }

		public CardObject FindWithID(int id)
		{
			return m_cards.Find(c => c.ids == id);
		}

		public CardObject FindWithIndex(int index)
		{
			return (index >= 0 && index < m_cards.Count) ? m_cards[index] : null;
		}

		public CardObject FindWithObject(GameObject obj)
		{
			return m_cards.Find(c => c.CardObj == obj);
		}

		public int IndexOfID(int id)
		{
			return m_cards.FindIndex(c => c.ids == id);
		}

		public GameObject[] ToObjectArray()
		{
			return m_cards.ConvertAll(c => c.CardObj).ToArray();
		}
	}
}
