/*
 * Base view for a ranking list. Create instantiates a header, an error message and itemMaxNum
 * ranking rows under the scroll view. StartPreparing hides both the list and the error.
 * EndPreparing then shows the list if the first row is active, or the error otherwise. The header
 * title, aggregate term and season button are set through helper methods, which need Create to
 * have run first.
 */
using System;
using Cute;
using UnityEngine;

namespace Wizard.UI.Ranking
{
  public class BaseRanking : MonoBehaviour
  {
    [SerializeField] private GameObject _obj_headerPos;         // ヘッダー親オブジェクト
    [SerializeField] private GameObject _obj_errorMsgPos;       // エラーメッセージ親オブジェクト
    [SerializeField] private UIScrollView _scrollView;          // ランキングのスクロールビュー
		[SerializeField] private UIScrollBar _scrollBar;            // ランキングのスクロールバー
    private Header _header;                                     // ヘッダー
    private GameObject _obj_errorMsg;                           // エラーメッセージ
    /// <summary>
    /// Its length is fixed by Create. EndPreparing reads element 0, so at least one item is
    /// required.
    /// </summary>
    [HideInInspector] public RankingItem[] _items;              // ランキングの項目達
    

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="itemMaxNum">項目の最大数</param>
		/// <param name="partsHeader">ヘッダーのパーツ</param>
		/// <param name="partsRankingItem">ランキング項目のパーツ</param>
		/// <param name="partsErrorMsg">エラーメッセージのパーツ</param>
    public virtual void Create(int itemMaxNum, GameObject partsHeader, GameObject partsRankingItem, GameObject partsErrorMsg)
    {
      // NGUITools.AddChild instantiates the prefab under the given parent. The Header component is
      // taken from the copy.
      this._header = NGUITools.AddChild(this._obj_headerPos, partsHeader).GetComponent<Header>();
      this._obj_errorMsg = NGUITools.AddChild(this._obj_errorMsgPos, partsErrorMsg);
      _items = new RankingItem[itemMaxNum];
      for (int i = 0; i < _items.Length; i++)
      {
				// いっぱい作ると重くなる
        var obj = NGUITools.AddChild(this._scrollView.gameObject, partsRankingItem);
        // Names are 1-based, so index 0 becomes "1(Clone)".
        obj.name = (i + 1).ToString() + "(Clone)";
				_items[i] = obj.GetComponent<RankingItem>();
      }
    }

    /// <summary>
    /// 有効化設定
    /// </summary>
    public void SetActive(bool isActive)
    {
			// Returns early when the object is already in the requested state.
			if(this.gameObject.activeSelf == isActive) return;
			
			this.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 準備開始
    /// </summary>
    public void StartPreparing()
    {
			SetVisibleRanking(false);
      SetVisibleErrorMsg(false);
    }

    /// <summary>
    /// 準備終了
    /// </summary>
    public void EndPreparing()
    {
	    // Whether the first row is active is the signal that the list has entries. With itemMaxNum
	    // 0, this index fails.
	    if (this._items[0].gameObject.activeSelf)
	    {
		    this.SetVisibleRanking(true);
		    // Called after the view is re-enabled, so the scroll starts again from its reset
		    // position.
		    this._scrollView.ResetPosition();
	    }
	    else
	    {
		    this.SetVisibleErrorMsg(true);
	    }
    }

    /// <summary>
    /// タイトル設定
    /// </summary>
    public void SetTitle(string title)
    {
      this._header._label_title.text = title;
    }

    /// <summary>
    /// 集計期間設定
    /// </summary>
    public void SetAggregateTerm(string term)
    {
      this._header._label_aggregateTerm.text = term;
    }

    /// <summary>
    /// ランキングを表示するか（スクロールビューのアクティブ管理）
    /// </summary>
    private void SetVisibleRanking(bool isVisible)
    {
      this._scrollView.gameObject.SetActive(isVisible);
			this._scrollBar.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// エラーメッセージを表示するか（エラーメッセージ管理）
    /// </summary>
    private void SetVisibleErrorMsg(bool isVisible)
    {
			_obj_errorMsg.SetActive(isVisible);
    }

    /// <summary>
    /// シーズンボタンを設定
    /// </summary>
    /// <param name="isVisible">表示するか</param>
    /// <param name="isEnable">押せるか</param>
    /// <param name="text">テキスト</param>
    /// <param name="onClick">押されたときのイベント</param>
    public void SetSeasonBtn(bool isVisible, bool isEnable,string text, Action onClick)
    {
      var obj = this._header._obj_seasonBtn;
      obj.SetActive(isVisible);
	    // Visibility and enablement are set independently. A visible but disabled button is shown
	    // greyed.
	    UIManager.SetObjectToGrey(obj,!isEnable);
			//ボタン有効無効設定.

      this._header._label_seasonBtn.text = text;
      // The handler is assigned rather than added, so each call replaces the previous click
      // action.
      UIEventListener.Get(obj).onClick = (g) => onClick.Call();
    }
  }
}
