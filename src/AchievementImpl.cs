/*
 * The game's side of platform achievements: signs in to the platform service (remembering the choice for
 * the title step), shows the platform's achievement list, and keeps what AchievementManager loads.
 */
using System;
using Cute;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Wizard;

public class AchievementImpl : IAchievementCallback
{
	private static AchievementImpl s_instance;

	public static AchievementImpl instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AchievementImpl();
			}
			return s_instance;
		}
	}

	private IAchievement[] m_achievements = new IAchievement[0];
	private IAchievementDescription[] m_descriptions = new IAchievementDescription[0];

	/// <summary>
	/// Signs in; success is saved so the next title signs in again, and the achievements are loaded.
	/// </summary>
	public void SignIn(Action<bool> onFinish)
	{
		Social.localUser.Authenticate(success =>
		{
			PlayerPrefsWrapper.SetBool(PlayerPrefsWrapper.SOCIAL_ACHIEVEMENT_SIGNIN, success);
			if (success)
			{
				AchievementManager.Initialize(this);
				AchievementManager.LoadAchievementDescriptions();
				AchievementManager.LoadAchievements();
			}
			if (onFinish != null)
			{
				onFinish(success);
			}
		});
	}

	/// <summary>
	/// Shows the platform's list, signing in first when needed.
	/// </summary>
	public void ShowAchievements(Action onShown = null)
	{
		if (Social.localUser.authenticated)
		{
			AchievementManager.ShowAchievementsUI();
			onShown?.Invoke();
			return;
		}
		SignIn(success =>
		{
			if (success)
			{
				AchievementManager.ShowAchievementsUI();
			}
			onShown?.Invoke();
		});
	}

	public void OnReleaseAchievement(bool success)
	{
		if (success)
		{
			AchievementManager.LoadAchievements();
		}
	}

	public void OnProceedAchievement(bool success)
	{
		if (success)
		{
			AchievementManager.LoadAchievements();
		}
	}

	public void OnLoadAchievements(IAchievement[] achievements)
	{
		m_achievements = achievements ?? new IAchievement[0];
		Debug.Log("Achievements loaded: " + m_achievements.Length);
	}

	public void OnLoadAchievementDescriptions(IAchievementDescription[] descriptions)
	{
		m_descriptions = descriptions ?? new IAchievementDescription[0];
		Debug.Log("Achievement descriptions loaded: " + m_descriptions.Length);
	}
}
