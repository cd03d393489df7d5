/// <summary>
/// Header data carrying a room id and a rule, both plain settable properties.
/// </summary>
public class InviteFriendBattle : HeaderData
{
	/// <summary>
	/// ルームID
	/// </summary>
	public int RoomId
	{
		get;
		set;
	}

	/// <summary>
	/// ルール
	/// </summary>
	public Wizard.RoomMatch.RoomConnectController.eRule Rule
	{
		get;
		set;
	}
}
