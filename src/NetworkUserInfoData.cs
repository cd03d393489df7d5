// The user info of a watched or replayed battle, which no battle agent holds: both players' info, decks, opening draws and turn order.
using System;
using System.Collections.Generic;
using System.Linq;

public class NetworkUserInfoData
{
	public Dictionary<string, object> SelfInfo = new Dictionary<string, object>();
	public Dictionary<string, object> OppoInfo = new Dictionary<string, object>();
	public List<CardDataModel> SelfDeck = new List<CardDataModel>();
	public List<CardDataModel> OppoDeck = new List<CardDataModel>();
	public List<CardDataModel> _selfFirstCards = new List<CardDataModel>();
	public List<CardDataModel> _oppoFirstCards = new List<CardDataModel>();
	// 0: the self side goes first
	public int TurnState = -1;

	public int GetFieldId() { return Convert.ToInt32(SelfInfo["fieldId"]); }
	public int GetRandomSeed() { return Convert.ToInt32(SelfInfo["seed"]); }
	public int GetSelfViewerId() { return Convert.ToInt32(SelfInfo["viewerId"]); }

	// Deck entries as received: {"idx", "card_id"}.
	public void SetSelfDeck(List<object> deck) { SelfDeck = ToCardDataList(deck); }
	public void SetOppoDeck(List<object> deck) { OppoDeck = ToCardDataList(deck); }

	// The opening draws told to a watcher name the cards at their deck indices.
	public void SetFirstCardData()
	{
		SetCards(SelfDeck, _selfFirstCards);
		SetCards(OppoDeck, _oppoFirstCards);
	}

	private static void SetCards(List<CardDataModel> deck, List<CardDataModel> cards)
	{
		foreach (CardDataModel card in cards)
		{
			CardDataModel inDeck = deck.FirstOrDefault(c => c.Index == card.Index);
			if (inDeck != null) { inDeck.CardId = card.CardId; } else { deck.Add(card); }
		}
	}

	private static List<CardDataModel> ToCardDataList(List<object> deck)
	{
		var list = new List<CardDataModel>();
		foreach (var entry in deck.OfType<Dictionary<string, object>>())
		{
			list.Add(new CardDataModel { Index = Convert.ToInt32(entry["idx"]), CardId = Convert.ToInt32(entry["card_id"]) });
		}
		return list;
	}
}
