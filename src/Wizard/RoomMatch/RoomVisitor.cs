/*
 * A Player that never owns the room and has no deck, so creating or closing rooms does nothing.
 */
using UnityEngine;

namespace Wizard.RoomMatch
{
    public class RoomVisitor : Player
    {
        public RoomVisitor() { }
        public override bool IsOwner => false;
        public override DeckData Deck => null;

        public override void CreateRoom() { }
        public override void CloseRoom() { }
    }
}
