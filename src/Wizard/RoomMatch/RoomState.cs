// The result states of a room connection as the room screen compares them (RoomConnectController.Result).
namespace Wizard.RoomMatch
{
	public static class RoomState
	{
		public const RoomConnectController.eRESULT Success = RoomConnectController.eRESULT.SUCCESS;
	}
}
