/// <summary>
/// Room match finish response: the header plus a detail that adds nothing to MatchFinishBase.
/// </summary>
public class RoomMatchFinishDetail : MatchFinishBase
{
}

public class RoomMatchFinish : HeaderData
{
	public RoomMatchFinishDetail	data;
}
