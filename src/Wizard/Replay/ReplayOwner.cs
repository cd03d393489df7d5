/*
 * Represents the replay owner. It always reports itself as owner and keeps the deck passed to
 * SelectDeck so that Deck returns it.
 */
namespace Wizard.Replay
{
	public class ReplayOwner : Wizard.RoomMatch.Player
	{
		private DeckData m_deck;
		
		public ReplayOwner() : base()
		{

		}

		public override bool IsOwner { get { return true; } }
		
		public override DeckData Deck { get { return this.m_deck; } }

		public override void SelectDeck( DeckData deck )
		{
			this.m_deck = deck;
			base.SelectDeck( deck );
		}
	}
}
