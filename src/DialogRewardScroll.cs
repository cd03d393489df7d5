/*
 * Shows an item acquisition history list by reusing ten fixed rows under UIWrapContentWizard.
 * Callers assign CurrentList, which also toggles the empty label, and then call resetScrollWrap.
 * The wrap content calls InitScrollItem for each visible row. That method negates the row's index
 * to find the list entry.
 */
using UnityEngine;
using System;
using Wizard;
using System.Collections.Generic;
using Wizard.Scripts.Network.Data.TableData;

public class DialogRewardScroll : MonoBehaviour {
    const int SCROLL_ITEM_COUNT = 10;
    const int HISTORY_ITEM_SPRITE_WIDTH = 800;
	[SerializeField]
	private UIWrapContentWizard WrapContent;
	[SerializeField]
	private GameObject Item;
	[SerializeField]
	private UIScrollBarWrapContent ScrollBar;
    [SerializeField]
    private WrapContentsScrollBarSize WrapScrollbar;
    [SerializeField]
	private UIScrollView ScrollView;
    [SerializeField]
    private UILabel _emptyLabel;
	private GameObject[] Items;
	private List<ItemAcquireHistory> _currentList;
	// The handler of the rows' loaded art, which the dialog's opener unloads when the dialog closes.
	public ResourceHandler Handler { get; set; }

    public List<ItemAcquireHistory> CurrentList
    {
        get
        {
            return _currentList;
        }
        set
        {
            _currentList = value;
            // A null list would throw here when Count is read.
            _emptyLabel.gameObject.SetActive(_currentList.Count == 0);
        }
    }

	// Use this for initialization
	public void Start () {
        CreateSomeItems();
        WrapContent.onInitializeItem = InitScrollItem;
		ScrollBar.m_WrapContents = WrapContent;
    }
    
    public void resetScrollWrap()
    {
        // リストを更新させます！
        WrapContent.minIndex = -(CurrentList.Count - 1);
        WrapContent.maxIndex = 0;
        ScrollView.ResetPosition();
        WrapContent.resetItems();
        WrapScrollbar.ContentUpdate();
        ScrollView.ResetPosition();

        ScrollBar.gameObject.SetActive(true);
        ScrollView.UpdateScrollbars();
    }

    private void InitScrollItem(GameObject obj, int wrapIndex, int realIndex)
    {
        GameObject ourObj = obj.transform.GetChild(0).gameObject;
        // realIndex 0 maps to entry 0 and -3 to entry 3; rows past either end hide their content
        // child.
        if (((-realIndex < 0) || (-realIndex >= CurrentList.Count)))
        {
            ourObj.SetActive(false);
            return;
        }
        ourObj.SetActive(true);

        int position = -realIndex;
        this.SetHistoryItem(ourObj, CurrentList[position], position == (CurrentList.Count - 1));
    }
    /// <summary>
    /// アイテムセットアップ。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="history"></param>
    /// <param name="isLastItem"></param>
    private void SetHistoryItem(GameObject item, ItemAcquireHistory history, bool isLastItem )
    {
        item.GetComponent<UISprite>().width = HISTORY_ITEM_SPRITE_WIDTH;

        AchievementWindowBase itemBase = item.GetComponent<AchievementWindowBase>();
        // The last entry passes false here, and every other entry passes true.
        itemBase.SetHistoryItem(this, history, !isLastItem);
    }
    /// <summary>
    /// アイテム生成。
    /// </summary>
    private void CreateSomeItems()
    {
        Items = new GameObject[SCROLL_ITEM_COUNT];
        for (int i = 0; i < SCROLL_ITEM_COUNT; i++)
        {
            // Each row is an empty holder under the wrap content on its layer, with the template
            // cloned as child 0, which InitScrollItem toggles.
            GameObject item = new GameObject();

            Transform mytransform = item.transform;
            mytransform.parent = WrapContent.transform;
            mytransform.localPosition = Vector3.zero;
            mytransform.localRotation = Quaternion.identity;
            mytransform.localScale = Vector3.one;

            item.layer = WrapContent.gameObject.layer;
            GameObject test = NGUITools.AddChild(item, Item);
            test.SetActive(true);
            item.SetActive(true);
            Items[i] = item;
        }
    }
}
