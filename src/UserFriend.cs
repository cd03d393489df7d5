/*
 * Builds a friend entry from a JSON object by copying profile fields and parsing the last play
 * time into a DateTime.
 */
using LitJson;
using System;

public class UserFriend : HeaderData
{
    public int viewerId;
    public string name;
    public string countryCode;
    public int rank;
    public int emblemId;
    public int degreeId;
    public DateTime lastPlayTime;

    public UserFriend(JsonData data)
    {
        this.viewerId = data["viewer_id"].ToInt();
        this.name = data["name"].ToString();
        this.countryCode = data["country_code"].ToString();
        this.rank = data["rank"].ToInt();
        this.emblemId = data["emblem_id"].ToInt();
        this.degreeId = data["degree_id"].ToInt();
        // DateTime.Parse throws if last_play_time cannot be read, so the constructor fails and no
        // friend entry is made.
        this.lastPlayTime = DateTime.Parse(data["last_play_time"].ToString());
    }
}
