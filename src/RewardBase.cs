/*
 * The list of rewards inside a reward dialog: each AddReward (and AddStoryReward, the rewards of the story
 * chapter just cleared) adds a copy of the item label under the grid; EndCreate lays the grid out and closes
 * the loading the dialog's opener showed.
 */
using LitJson;
using UnityEngine;
using Wizard;
using ArenaReward = Wizard.Scripts.Network.Data.TaskData.Arena.Reward;

public class RewardBase : MonoBehaviour
{
	[SerializeField]
	private UIGrid _grid;
	[SerializeField]
	private UILabel _itemLabel;

	private int _count;

	public static string GetRewardText(ArenaReward reward)
	{
		return reward.item.name + " x" + reward.num;
	}

	public void AddReward(ArenaReward reward)
	{
		GameObject row = NGUITools.AddChild(_grid.gameObject, _itemLabel.gameObject);
		row.name = "Reward_" + _count++;
		row.SetActive(true);
		row.GetComponent<UILabel>().text = GetRewardText(reward);
	}

	public void AddStoryReward()
	{
		QuestMaster quest = Data.QuestInfo.data.quest_master.Find(q => q.quest_id == AreaSelectUI.SELECT_QUEST_ID && q.chapter_id == AreaSelectUI.SELECT_CHAPTER);
		if (quest == null || quest.reward == null)
		{
			return;
		}
		foreach (QuestMaster.QuestReward r in quest.reward)
		{
			JsonData data = new JsonData();
			data["reward_type"] = r.reward_type;
			data["reward_detail_id"] = r.reward_id;
			data["reward_number"] = r.reward_number;
			AddReward(new ArenaReward(data));
		}
	}

	public void EndCreate()
	{
		_itemLabel.gameObject.SetActive(false);
		_grid.Reposition();
		UIManager.GetInstance().closeInSceneCenterLoading(true);
	}
}
