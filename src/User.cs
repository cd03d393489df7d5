/// <summary>
/// A user reply wrapping a detail object that holds the checked name.
/// </summary>
public class User : HeaderData
{
	public UserDetail data;
}

public class UserDetail
{
	public string checked_name;
}
