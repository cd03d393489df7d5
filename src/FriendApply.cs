/*
 * Builds a pending friend request from a JSON object by reading the applicant's profile and
 * parsing two time strings into DateTime values.
 */
using LitJson;
using System;

public class FriendApply : HeaderData
{
    public uint id;
    public int viewerId;
    public string name;
    public string countryCode;
    public int rank;
    public int emblemId;
    public int degreeId;
    public DateTime lastPlayTime;
    public DateTime applyedTime;

    public FriendApply(JsonData data)
    {
        // The id is read as a long and cast down to uint to fit the field.
        this.id = (uint)data["id"].ToLong();
        this.viewerId = data["viewer_id"].ToInt();
        this.name = (string)data["name"];
        this.countryCode = (string)data["country_code"];
        this.rank = data["rank"].ToInt();
        this.emblemId = data["emblem_id"].ToInt();
        this.degreeId = data["degree_id"].ToInt();
        this.lastPlayTime = DateTime.Parse(data["last_play_time"].ToString());
        // The request time comes from the create_time key.
        this.applyedTime = DateTime.Parse(data["create_time"].ToString());
    }
}
