/// <summary>
/// Reply header fields, such as result code and server time, that the other records here inherit.
/// </summary>
public class HeaderData
{
	public int result_code;
	public int resource_version;
	public string parameter_version;
	public int servertime;
	public string udid;
	public int viewer_id;
	public string result_message;
}
