// Makes the card objects of the card list and the deck editor: a copy of the sleeve texture tagged with the card id
// (CharIdx), with the card's name, its count (CardNumLabel) and the owned mark (CardBg). Requests are served a few a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class CardCreator
	{
		const int CREATE_PER_FRAME = 8;	// 1フレームで作るカード数

		readonly Queue<Action> m_requests = new Queue<Action>();

		public bool IsBusy { get { return m_requests.Count > 0; } }

		// Queues a piece of work (making a card, or a callback after the cards before it).
		public void Request(Action work)
		{
			m_requests.Enqueue(work);
		}

		// Runs the queued work, a few cards a frame.
		public void Update()
		{
			for (int i = 0; i < CREATE_PER_FRAME && m_requests.Count > 0; i++)
			{
				m_requests.Dequeue()();
			}
		}

		public GameObject Create(int cardId, Transform parent, UITexture sleeveOriginal, float scale)
		{
			GameObject obj = NGUITools.AddChild(parent.gameObject, sleeveOriginal.gameObject);
			obj.name = "Card" + cardId;
			obj.transform.localScale = Vector3.one * scale;
			obj.SetActive(true);
			obj.AddComponent<CharIdx>().SetCardId(cardId);

			UILabel nameLabel = NGUITools.AddChild(obj).AddComponent<UILabel>();
			nameLabel.name = "CardNameLabel";
			nameLabel.text = CardMaster.GetInstance().GetCardParameterFromId(cardId).CardName;
			UILabel numLabel = NGUITools.AddChild(obj).AddComponent<UILabel>();
			numLabel.name = "CardNumLabel";
			NGUITools.AddChild(obj).name = "CardBg";
			return obj;
		}
	}
}
