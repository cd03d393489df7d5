/// <summary>
/// An information reply: a detail object holding the top page URL, plus HTML.
/// </summary>
public class Information : HeaderData
{
	public InformationDetail data;
	public string html;
}

public class InformationDetail
{
	public string information_top_url;
}
