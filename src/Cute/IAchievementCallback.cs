/*
 * Receiver of AchievementManager's results: report outcomes and the loaded achievements/descriptions.
 */
using UnityEngine.SocialPlatforms;

namespace Cute
{
	public interface IAchievementCallback
	{
		void OnReleaseAchievement(bool success);

		void OnProceedAchievement(bool success);

		void OnLoadAchievements(IAchievement[] achievements);

		void OnLoadAchievementDescriptions(IAchievementDescription[] descriptions);
	}
}
