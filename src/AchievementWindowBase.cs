/*
 * One row of a mission list or of the item acquisition history: title, name, progress or date, the reward
 * (name, number and thumbnail), an achieved mark and the separator line under the row.
 */
using UnityEngine;
using Wizard;
using Wizard.Scripts.Network.Data.TableData;

public class AchievementWindowBase : MonoBehaviour
{
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UILabel _progressLabel;
	[SerializeField] private UILabel _rewardLabel;
	[SerializeField] private UISprite _rewardSprite;
	[SerializeField] private GameObject _achievedMarkObj;
	[SerializeField] private GameObject _separatorLineObj;

	/// <summary>A mission: its title and name, count against the goal, the reward, and whether it shows as achieved.</summary>
	public void setMissionData(UserMission mission, bool isShowProgress, bool isShowSeparator, bool isShowAchieved)
	{
		_titleLabel.text = mission.mission_title ?? string.Empty;
		_nameLabel.text = mission.mission_name ?? string.Empty;
		_progressLabel.gameObject.SetActive(isShowProgress);
		_progressLabel.text = Mathf.Min(mission.total_count, mission.require_number) + "/" + mission.require_number;
		_rewardLabel.text = mission.reward_name ?? string.Empty;
		_rewardSprite.gameObject.SetActive(false);
		_achievedMarkObj.SetActive(isShowAchieved || mission.total_count >= mission.require_number);
		_separatorLineObj.SetActive(isShowSeparator);
	}

	/// <summary>A history entry: what was received and how many, why, and when. Rows drag the list's scroll view.</summary>
	public void SetHistoryItem(DialogRewardScroll scroll, ItemAcquireHistory history, bool isShowSeparator)
	{
		var item = history.reward.item;
		_titleLabel.text = history.reason;
		_nameLabel.text = item.name;
		_progressLabel.gameObject.SetActive(true);
		_progressLabel.text = ConvertTime.ToLocal(history.createTime, ConvertTime.FORMAT.TIME_DATE_LONG);
		_rewardLabel.text = "×" + history.rewardNumber;
		bool hasSprite = item.id != Item.Id.Ticket && !string.IsNullOrEmpty(item.thumbnail);
		_rewardSprite.gameObject.SetActive(hasSprite);
		if (hasSprite)
		{
			_rewardSprite.spriteName = item.thumbnail;
		}
		_achievedMarkObj.SetActive(false);
		_separatorLineObj.SetActive(isShowSeparator);
		UIScrollView view = scroll.GetComponentInChildren<UIScrollView>();
		if (view != null)
		{
			NGUITools.AddMissingComponent<UIDragScrollView>(gameObject).scrollView = view;
		}
	}
}
