/*
 * Tutorial progress values of user_tutorial.tutorial_step (TutorialResultReporter advances 1 -> 11 -> 21 -> 100).
 */
public class Define
{
	public static class TUTORIAL_STEP
	{
		public const int BATTLE = 1;
		public const int DOUBLE_BATTLE = 11;
		public const int SPECIAL_DOUBLE_BATTLE = 21;
		public const int END = 100;
	}
}
