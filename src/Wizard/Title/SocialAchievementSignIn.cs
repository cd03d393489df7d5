/*
 * Signs in to achievements only if that was enabled earlier. It finishes in the same call without
 * waiting for the sign-in result.
 */
using Cute;

namespace Wizard.Title
{
	public class SocialAchievementSignIn : ITitleProc
	{
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }
		
		public void Start()
		{	
			if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SOCIAL_ACHIEVEMENT_SIGNIN))
			{
				AchievementImpl.instance.SignIn(null);
			}
			
			IsFinished = true;
		}
	}
}
