// The tutorial progress steps stored in user_tutorial.tutorial_step (same values as Define.TUTORIAL_STEP).
namespace Wizard.Battle.Tutorial
{
	public enum TutorialStep
	{
		BATTLE = 1,
		DOUBLE_BATTLE = 11,
		SPECIAL_DOUBLE_BATTLE = 21,
		END = 100
	}
}
