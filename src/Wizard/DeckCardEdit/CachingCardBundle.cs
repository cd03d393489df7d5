// The card objects of a card grid, made once per card id and kept (hidden) when the page changes; Shown holds the
// cards of the current page in order. Cards are made by the CardCreator as UpdateCardCreator runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class CachingCardBundle
	{
		readonly CardCreator m_creator;
		readonly Transform m_parent;
		readonly UITexture m_sleeveOriginal;
		readonly float m_scale;
		readonly Dictionary<int, CardObject> m_cache = new Dictionary<int, CardObject>();

		// The cards of the current page, in order.
		public CardObjectList Shown = new CardObjectList();

		// Called for each card object when it is made.
		public event Action<CardObject> OnCreateCard;

		public CachingCardBundle(CardCreator creator, Transform parent, UITexture sleeveOriginal, float scale)
		{
			m_creator = creator;
			m_parent = parent;
			m_sleeveOriginal = sleeveOriginal;
			m_scale = scale;
		}

		public List<GameObject> ObjectList { get { return Shown.Cards.ConvertAll(c => c.CardObj); } }

		public int CountKind { get { return Shown.Cards.Count; } }

		public CardObject FindWithID(int id) { return Shown.FindWithID(id); }

		public CardObject FindWithIndex(int index) { return Shown.FindWithIndex(index); }

		public int IndexOf(CardObject card) { return Shown.Cards.IndexOf(card); }

		// Makes the objects of the cards not made yet (active when isActive); onLoaded gets the ones made now.
		public void Load(List<int> ids, bool isActive, Action<List<CardObject>> onLoaded)
		{
			var created = new List<CardObject>();
			foreach (int id in ids.Distinct().Where(id => !m_cache.ContainsKey(id)))
			{
				int cardId = id;
				m_creator.Request(() => created.Add(Make(cardId, isActive)));
			}
			m_creator.Request(() => onLoaded(created));
		}

		// Shows the cards of ids in order with their counts (nums, or 0), making the missing ones; hideOthers hides the
		// other cached cards. onCreateSleeve runs once the page is set, onFinish once every card is made.
		public void CreateCards(List<int> ids, List<int> nums, bool isActive, bool hideOthers, Action onCreateSleeve, Action onFinish)
		{
			Load(ids, isActive, created =>
			{
				if (hideOthers)
				{
					foreach (CardObject c in m_cache.Values) c.CardObj.SetActive(false);
				}
				Shown.Cards.Clear();
				for (int i = 0; i < ids.Count; i++)
				{
					CardObject card = m_cache[ids[i]];
					card.cardNum = nums != null ? nums[i] : 0;
					card.CardObj.SetActive(isActive);
					Shown.Cards.Add(card);
				}
				if (onCreateSleeve != null) onCreateSleeve();
				if (onFinish != null) onFinish();
			});
		}

		public void UpdateCardCreator()
		{
			m_creator.Update();
		}

		public void DestroyAll()
		{
			foreach (CardObject c in m_cache.Values) UnityEngine.Object.Destroy(c.CardObj);
			m_cache.Clear();
			Shown.Cards.Clear();
		}

		CardObject Make(int id, bool isActive)
		{
			var card = new CardObject(m_creator.Create(id, m_parent, m_sleeveOriginal, m_scale), id, 0);
			card.CardObj.SetActive(isActive);
			m_cache[id] = card;
			if (OnCreateCard != null) OnCreateCard(card);
			return card;
		}
	}
}
