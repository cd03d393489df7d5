/*
 * Draws a cost-curve bar chart with bars for costs 1 through 8+, built either from card objects or
 * from card ids. Both open methods count cards into a nine-slot array whose last slot collects
 * cost 8 and above. settingLabels then creates the bar clones on its first call and scales each
 * bar and its count label against the tallest bucket.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPageCostList : UIBase
{
	[SerializeField]
	private NguiObjs originalObj;

	private NguiObjs[] CostObjs;

	private bool notSettingData;

	private bool first;

	private bool firstSetting;

	private int max = 9;

	public float ListXSpace = 36f;

	private void Start()
	{
	}

	private void Update()
	{
		if (!this.first)
		{
			this.first = true;
		}
	}

	public void openCostList(List<UIBase_CardManager.CardObjData> list)
	{
		int[] array = new int[max];
		foreach (UIBase_CardManager.CardObjData item in list)
		{
			// Only active, non-null card objects count, and each adds its cardNum copies rather
			// than 1.
			if (!(item.CardObj == null) && item.CardObj.activeSelf)
			{
				// Cost 0 lands in slot 0, which settingLabels never draws because its loops start
				// at 1.
				int num = int.Parse(item.Cost);
				if (num >= max - 1)
				{
					array[max - 1] += item.cardNum;
				}
				else
				{
					array[num] += item.cardNum;
				}
			}
		}
		this.settingLabels(array);
	}

	public void openCostListId(List<int> list)
	{
		int[] array = new int[max];
		foreach (int item in list)
		{
			Wizard.PlayerData allLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(item);
			// Each id counts once, so duplicate ids in the list are counted again.
			int cost = Wizard.CardMaster.GetInstance().GetCardParameterFromId(item).Cost;
			if (cost >= max - 1)
			{
				array[max - 1]++;
			}
			else
			{
				array[cost]++;
			}
		}
		this.settingLabels(array);
	}

	public void initCost()
	{
		this.notSettingData = false;
	}

	private void settingLabels(int[] costs)
	{
		if (!firstSetting)
		{
			firstSetting = true;
			CostObjs = new NguiObjs[max];
			originalObj.gameObject.SetActive(false);
			// Slot 0 stays null; bars exist only for indices 1 to 8.
			for (int i = 1; i < max; i++)
			{
				CostObjs[i] = (NguiObjs)Object.Instantiate(originalObj);
				CostObjs[i].transform.parent = base.transform;
				CostObjs[i].transform.localScale = new Vector3(1f, 1f, 1f);
				CostObjs[i].transform.localPosition = new Vector3(ListXSpace * (float)i, 0f, 0f);
				CostObjs[i].labels[0].text = string.Empty + i;
				CostObjs[i].gameObject.SetActive(true);
				if (i >= max - 1)
				{
					CostObjs[i].labels[0].text = "8+";
				}
			}
		}
		int num = 0;
		for (int j = 1; j < CostObjs.Length; j++)
		{
			CostObjs[j].labels[1].text = string.Empty + costs[j];
			if (costs[j] > num)
			{
				num = costs[j];
			}
		}
		for (int k = 1; k < CostObjs.Length; k++)
		{
			Vector3 localPosition = CostObjs[k].labels[1].transform.localPosition;
			if (costs[k] == 0)
			{
				CostObjs[k].sprites[0].transform.localScale = new Vector3(1f, 0f, 1f);
				CostObjs[k].labels[1].transform.localPosition = new Vector3(localPosition.x, 25f, localPosition.z);
			}
			else
			{
				// Example: a count of 2 against a maximum of 4 gives a bar scale of 0.2 + 0.8 *
				// 0.5 = 0.6 and a label y of 25 + 55 * 0.5 = 52.5. Zero counts take the branch
				// above, so num is always positive here.
				CostObjs[k].sprites[0].transform.localScale = new Vector3(1f, 0.2f + 0.8f * Mathf.Max((float)costs[k] / (float)num, 0f), 1f);
				CostObjs[k].labels[1].transform.localPosition = new Vector3(localPosition.x, 25f + 55f * Mathf.Max((float)costs[k] / (float)num, 0f), localPosition.z);
			}
			CostObjs[k].labels[1].text = string.Empty + costs[k];
		}
		this.notSettingData = true;
	}
}
