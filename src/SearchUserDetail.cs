/// <summary>
/// The profile of a searched player: id, name, rank, emblem, degree and last play time.
/// </summary>
public class SearchUserDetail:HeaderData
{
	public int search_viewer_id;
	public string name;
	public int rank;
	public int emblem_id;
	public int degree_id;
	public string last_play_time;
}
