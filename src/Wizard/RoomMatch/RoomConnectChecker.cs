/*
 * Links the room's alive check to the on-screen disconnect marks. StartAlive starts the
 * Matching_Room check and wires its four callbacks to show or hide the disconnect mark for the
 * opponent and for the player. StopAlive ends the check. _isAliveCheck makes a repeated Start or
 * Stop do nothing until the opposite call has run.
 */
using Cute;

namespace Wizard.RoomMatch
{
	/// <summary>
	/// Room online check.
	/// </summary>
	public class RoomConnectChecker
	{
		private RoomUI _roomUI;
		private Matching_Room _matching_Room;
		private RoomConnectController _roomConnectController;
		private bool _isAliveCheck;

		public RoomConnectChecker(RoomUI roomUI, RoomConnectController room, Matching_Room matching)
		{
			_roomUI = roomUI;
			_matching_Room = matching;
			_roomConnectController = room;
		}

		/// <summary>
		/// Start alive check.
		/// </summary>
		public void StartAlive() {
			if (!_isAliveCheck) {
				_matching_Room.RoomStartAliveCheck();
				_matching_Room.OnOpponentDispDisconnect = () => {
					_roomUI.SetOpponentAliveCheckDisp(true);
				};
				_matching_Room.OnOpponentDispDisconnectErase = () => {
					_roomUI.SetOpponentAliveCheckDisp(false);
				};
				_matching_Room.OnSelfDispDisconnect	= () => {
					_roomUI.SetPlayerAliveCheckDisp(true);
				};
				_matching_Room.OnSelfDispDisconnectErase = () => {
					_roomUI.SetPlayerAliveCheckDisp(false);
				};
				_isAliveCheck = true;
			}
		}

		/// <summary>
		/// Stop alive check.
		/// </summary>
		public void StopAlive() {
			if (_isAliveCheck) {
				_isAliveCheck = false;
				_matching_Room.RoomStopAliveCheck();
			}
		}
	}
}
