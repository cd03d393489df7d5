/*
 * The player who owns the room: IsOwner is always true, and Deck returns the deck stored by the
 * last SelectDeck, or null if none has been selected.
 */
using Cute;

namespace Wizard.RoomMatch
{
	/// <summary>ルーム主.</summary>
	public class RoomOwner : Player
	{
		DeckData m_deck = null;

		/// <summary>コンストラクタです.</summary>
		public RoomOwner()
		{
		}

	
		/// <summary>ルームの主かどうか.</summary>
		public override bool IsOwner
		{
			get
			{
				return true;
			}
		}

		/// <summary>デッキを取得.</summary>
		public override DeckData Deck
		{
			get
			{
				return this.m_deck;
			}
		}

		/// <summary>デッキを取得.</summary>
		public override void SelectDeck(DeckData deck)
		{
			this.m_deck = deck;
			base.SelectDeck(deck);
		}
	}
}
