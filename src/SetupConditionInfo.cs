// The conditions a recovered battle is set up with; NetworkConditionInfo is the network part read from the record's "network_info".
using LitJson;

public class SetupConditionInfo
{
	public class NetworkConditionInfo
	{
		public string BattleId { get; private set; }
		public int MaxSequenceNumber { get; private set; }
		public int CurrentSequenceNumber { get; private set; }
		public int TurnState { get; private set; }
		public JsonData OpponentInfo { get; private set; }
		public int RoomId { get; private set; }
		public bool IsRoomOwner { get; private set; }
		public string RoomOpponentName { get; private set; }
		public int RoomOpponentEmblemId { get; private set; }
		public int RoomOpponentDegreeId { get; private set; }
		public string RoomOpponentCountryId { get; private set; }
		public int RoomOpponentRank { get; private set; }

		// networkInfo: the object OperationRecorder.RecordNetworkInfo wrote (keys as written there).
		public NetworkConditionInfo(JsonData networkInfo)
		{
			BattleId = Text(networkInfo, "hash");
			MaxSequenceNumber = networkInfo.ToIntOrDefault("player_id", 0);
			CurrentSequenceNumber = networkInfo.ToIntOrDefault("sequence", 0);
			// Unlike the other ints, a missing "waiting_counter" gives -1, not 0.
			TurnState = networkInfo.ToIntOrDefault("waiting_counter", -1);
			// A missing or null "opponent" becomes a fresh JsonData.
			OpponentInfo = (networkInfo.ContainsKey("opponent") ? networkInfo["opponent"] : null) ?? new JsonData();
			// SetJsonType turns a fresh or non-object value into an empty object, so OpponentInfo
			// can always be read by key.
			if (!OpponentInfo.IsObject)
			{
				OpponentInfo.SetJsonType(JsonType.Object);
			}
			// A missing "room_id" gives -1.
			RoomId = networkInfo.ToIntOrDefault("room_id", -1);
			// A missing "is_owner" means false.
			IsRoomOwner = networkInfo.ContainsKey("is_owner") && networkInfo["is_owner"].ToBoolean();
			RoomOpponentName = Text(networkInfo, "opponent_name");
			RoomOpponentEmblemId = networkInfo.ToIntOrDefault("emblem", 0);
			RoomOpponentDegreeId = networkInfo.ToIntOrDefault("degree", 0);
			RoomOpponentCountryId = Text(networkInfo, "country");
			RoomOpponentRank = networkInfo.ToIntOrDefault("opponent_rank", 0);
		}

		/// <summary>
		/// Returns an empty string for a missing or null key; otherwise it returns the value's
		/// ToString text, so a number comes back as its digits.
		/// </summary>
		private static string Text(JsonData data, string key)
		{
			return (data.ContainsKey(key) && data[key] != null) ? data[key].ToString() : string.Empty;
		}
	}
}
