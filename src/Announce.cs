/// <summary>
/// An announcement record: it takes the reply header and adds announcement text, images, display
/// window times, and type, genre and priority, all kept as strings.
/// </summary>
public class Announce:HeaderData
{
	public string announce;
	public string announce_id;
	public string title;
	public string title_bg_image;
	public string image;
	public string message;
	public string description;
	public string from_time;
	public string to_time;
	public string post_at;
	public string announce_type;
	public string announce_genre;
	public string priority;
	public string create_time;
	public string update_time;
	public string delete_time;
}
