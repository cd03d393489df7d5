// The deck card editor view (ViewScene.DeckCardEdit); the deck list, the new-deck menu and the deck shop set these statics before opening it.
namespace Wizard.DeckCardEdit
{
	public class DeckCardEditUI : UIBase
	{
		// The deck slot being edited, its name (null for a new deck) and its class.
		public static int CurrentDeckId;
		public static string CurrentDeckName;
		public static CardBasePrm.ClanType CurrentClassType;
		// The deck a new deck starts from (a copy, a deck code or a bought deck); null starts it empty.
		public static DeckData CopySrcDeckData;
		// True when CopySrcDeckData came from the deck builder (deck code or bought deck).
		public static bool IsCreatedByBuilder;
		// True to fill the deck automatically from owned cards when the editor opens.
		public static bool IsCreateAuto;
		// Cards of the deck that are under maintenance, marked in the editor.
		public static int[] MaintenanceCardIds = new int[0];

		const int DECK_MAX = 40;		// デッキ枚数上限
		const int SAME_CARD_MAX = 3;	// 同じカードの上限

		[UnityEngine.SerializeField]
		MecanimSceneBase m_stateScene;		// 編集ステートの切り替え
		[UnityEngine.SerializeField]
		UnityEngine.Transform m_deckRoot;	// デッキ内カードの親

		// The deck, one entry per card kind (cardNum = copies in the deck), and the shown collection page (cardNum = owned copies).
		public CardObjectList DeckList = new CardObjectList();
		public CardObjectList PagingList = new CardObjectList();

		// True while a state's close animation plays (no state is open then).
		public bool IsAnimationing { get { return m_stateScene != null && m_stateScene.CurrentState == null; } }

		public void ChangeState(MecanimStateBase next, bool isSkip, bool isForce)
		{
			m_stateScene.ChangeState(next, isSkip, isForce);
		}

		// Copies of the card in the deck; activeOnly skips entries whose object is hidden (a card still waiting for its insert flash).
		public int CountCardNumInDeck(int cardId, bool activeOnly)
		{
			int count = 0;
			foreach (CardObject c in DeckList.Cards)
			{
				if (c.ids == cardId && (!activeOnly || c.CardObj.activeSelf))
				{
					count += c.cardNum;
				}
			}
			return count;
		}

		// Adds one copy of a page card to the deck; returns its deck index, or -1 when the deck or the card is at its limit.
		public int InsertToDeck(CardObject pageCard)
		{
			int total = 0;
			DeckList.Cards.ForEach(c => total += c.cardNum);
			if (total >= DECK_MAX || CountCardNumInDeck(pageCard.ids, false) >= SAME_CARD_MAX)
			{
				return -1;
			}
			CardObject entry = DeckList.FindWithID(pageCard.ids);
			if (entry != null)
			{
				entry.cardNum++;
				return DeckList.Cards.IndexOf(entry);
			}
			UnityEngine.GameObject obj = (UnityEngine.GameObject)Instantiate(pageCard.CardObj);
			obj.transform.parent = m_deckRoot;
			obj.transform.localScale = pageCard.CardObj.transform.localScale;
			int index = DeckList.Cards.FindIndex(c => c.ids > pageCard.ids);
			index = index < 0 ? DeckList.Cards.Count : index;
			DeckList.Cards.Insert(index, new CardObject(obj, pageCard.ids, 1));
			return index;
		}

		// Takes one copy of a deck card out of the deck; returns the page index of that card, or -1 when it is not on the page.
		public int RemoveFromDeck(CardObject deckCard)
		{
			if (--deckCard.cardNum <= 0)
			{
				DeckList.Cards.Remove(deckCard);
				Destroy(deckCard.CardObj);
			}
			return PagingList.IndexOfID(deckCard.ids);
		}
	}
}
