/// <summary>
/// An arena class offer for a mode, holding two candidate class character ids.
/// </summary>
public class UserArenaClassChara : HeaderData
{
	public int mode;
	public int class_chara_id_1;
	public int class_chara_id_2;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
