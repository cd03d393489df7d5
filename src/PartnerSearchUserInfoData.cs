/// <summary>
/// Search-user response holding one user with state; Initizalize replaces data with an empty
/// detail.
/// </summary>
public class SearchUserInfoDetail
{
	public UserFriend	user;			// 状態ありユーザー
}

public class SearchUserInfo : HeaderData
{
	public void Initizalize()
	{
		data	= new SearchUserInfoDetail();
	}

	public SearchUserInfoDetail	data;
}
