/*
 * Lays out one reward row for a given win count. It sets the win label, adds a reward item under
 * the grid for each reward at that key, and returns the y position where the next row should
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

using Wizard;
using Wizard.Scripts.Network.Data.TaskData;
using Wizard.Scripts.Network.Data.TaskData.Arena;

public class TwoPickRewardColum : MonoBehaviour
{
    const float NEXT_COLUM_OFFSET = -34f;

    [SerializeField]
    private GameObject _rewardItem;
    [SerializeField]
    private GameObject _lineObject;
    [SerializeField]
    private UILabel _winLabel;

    [SerializeField]
    private UIGrid _grid;

    protected float _gridHeight;

    void Awake()
    {
        // Cached in Awake, which runs on Instantiate, so the value is ready before SetData is
        // called.
        _gridHeight = _grid.cellHeight;
    }

    public float SetData(int in_WinNo, Dictionary<int, List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward>> in_RewardList)
    {
        SystemText text = Data.SystemText;

        _winLabel.text = in_WinNo.ToString();

        var listData = in_RewardList;

        // The dictionary indexer throws if in_WinNo is not a key.
        for(int i = 0; i < listData[in_WinNo].Count; i++)
        {
            TwoPickRewardItem rewardItem = Instantiate(_rewardItem).GetComponent<TwoPickRewardItem>();
            rewardItem.transform.SetParent(_grid.transform);
            rewardItem.transform.localScale = Vector3.one;
            rewardItem.SetData(listData[in_WinNo][i]);
        }

        // The row extends one grid cell per reward. For example, a line at -50, a cell height of
        // 80 and 2 rewards give -210, so the return value is this row's y plus the line parent's y
        // plus -210 plus -34.
        float distance = _lineObject.transform.localPosition.y - _gridHeight * Mathf.CeilToInt(listData[in_WinNo].Count);
        GameObject parentObj = _lineObject.transform.parent.gameObject;

        return transform.localPosition.y + parentObj.transform.localPosition.y + distance + NEXT_COLUM_OFFSET;
    }
}
