/// <summary>
/// Tutorial progress: tutorial_step holds a step value, and constants name the steps from the start
/// to the end.
/// </summary>
public class UserTutorial : HeaderData
{
	public const int TUTORIAL_STEP0  = 1;
	public const int TUTORIAL_STEP1 = 11;
	public const int TUTORIAL_STEP2 = 21;
	public const int TUTORIAL_END   = 100;

	public int tutorial_step;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
