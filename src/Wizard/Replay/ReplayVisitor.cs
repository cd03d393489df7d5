/*
 * Represents the replay opponent, which is never the owner and never exposes a deck.
 */
namespace Wizard.Replay
{
	public class ReplayVisitor : Wizard.RoomMatch.Player
	{
		public ReplayVisitor() : base()
		{

		}

		public override bool IsOwner { get { return false; } }

		public override DeckData Deck { get { return null; } }
	}
}
