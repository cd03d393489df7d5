/*
 * Received rewards on the client: updateAllMoney adds the currencies among them (red ether, free crystals,
 * rupies) to the loaded counts and refreshes the top bar; ShowReadDialog lists them in a dialog's scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

public class ReceiveReward : MonoBehaviour
{
	private const float ROW_HEIGHT = 60f;

	public static void updateAllMoney(List<ReceivedReward> rewards)
	{
		if (rewards == null || Data.Load.data == null || Data.Load.data.user_crystal_count == null)
		{
			return;
		}
		UserCrystalCount count = Data.Load.data.user_crystal_count;
		foreach (ReceivedReward reward in rewards)
		{
			switch (reward.item.id)
			{
			case Item.Id.RedEther:
				count.red_ether += reward.num;
				break;
			case Item.Id.CrystalFree:
				count.free_crystal += reward.num;
				count.total_crystal += reward.num;
				break;
			case Item.Id.Rupy:
				count.rupy += reward.num;
				break;
			}
		}
		UIManager.GetInstance().UpDateCrystalNum();
		UIManager.GetInstance().UpDateRupyNum();
	}

	/// <summary>
	/// One row per reward (a copy of itemObject, or a plain label when there is none) in the dialog's scroll view;
	/// onClose runs when the dialog closes.
	/// </summary>
	public void ShowReadDialog(List<ReceivedReward> rewards, GameObject itemObject, GameObject parent, DialogBase dialog, Action onClose)
	{
		if (rewards != null)
		{
			for (int i = 0; i < rewards.Count; i++)
			{
				GameObject row = itemObject != null ? NGUITools.AddChild(parent, itemObject) : NGUITools.AddChild(parent);
				row.SetActive(true);
				dialog.AttachToScrollView(row.transform);
				row.transform.localPosition = new Vector3(0f, -ROW_HEIGHT * i, 0f);
				UILabel label = row.GetComponentInChildren<UILabel>();
				if (label == null)
				{
					label = row.AddComponent<UILabel>();
				}
				label.text = RewardBase.GetRewardText(rewards[i]);
			}
		}
		if (onClose != null)
		{
			dialog.OnClose += onClose;
		}
	}
}
