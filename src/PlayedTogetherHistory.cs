/*
 * Builds a record of a player met in a match from a JSON object, taking profile fields, friend
 * status, the mode played and two parsed times.
 */
using LitJson;
using System;

public class PlayedTogetherHistory : HeaderData
{
    /// <summary>
    /// These are the values friendStatus can take; the constructor copies the number as sent and
    /// checks no range.
    /// </summary>
    public const int FRIEND_STATUS_NO_ACTION   = 0; // 現在フレンドでは無い
    public const int FRIEND_STATUS_IS_FRIEND   = 1; // フレンド済み
    public const int FRIEND_STATUS_IS_SEND     = 2; // フレンドを申請中
    public const int FRIEND_STATUS_IS_RECEIVED = 3; // フレンド申請を承認中

    public int viewerId;
    public string name;
    public string countryCode;
    public int rank;
    public int emblemId;
    public int degreeId;
    public DateTime lastPlayTime;
    public int friendStatus;
    public int playedMode;
    public DateTime playedTime;
    public int applyId;

    public PlayedTogetherHistory(JsonData data)
    {
        this.viewerId = data["viewer_id"].ToInt();
        this.name = data["name"].ToString();
        this.countryCode = data["country_code"].ToString();
        this.rank = data["rank"].ToInt();
        this.emblemId = data["emblem_id"].ToInt();
        this.degreeId = data["degree_id"].ToInt();
        // DateTime.Parse throws on a time string it cannot read, so one bad time makes the whole
        // constructor fail.
        this.lastPlayTime = DateTime.Parse(data["last_play_time"].ToString());
        this.friendStatus = data["friend_status"].ToInt();
        this.playedMode = data["played_mode"].ToInt();
        this.playedTime = DateTime.Parse(data["played_time"].ToString());
        // The apply id comes from the friend_apply_id key.
        this.applyId = data["friend_apply_id"].ToInt();
    }
}
