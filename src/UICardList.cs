/*
 * A deck's card list window: one row per distinct card (header image, cost, name, copies) in the order the cards
 * are added, the count against the deck size, the deck and class names. A row opens the card detail; the close
 * button hides the window and runs the caller's close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Wizard;

public class UICardList : MonoBehaviour
{
	/// <summary>
	/// Deck size shown after the slash in the count label unless Init or SetMaxCardNum gives
	/// another.
	/// </summary>
	private const int DEFAULT_MAX_CARD_NUM = 40;

	[SerializeField] private UILabel _deckNameLabel;
	[SerializeField] private UILabel _classNameLabel;
	[SerializeField] private UILabel _cardNumLabel;
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIGrid _grid;
	// Row template: textures[0] card header, labels[0] cost, labels[1] name, labels[2] copies.
	[SerializeField] private NguiObjs _itemTemplate;
	[SerializeField] private UIButton _closeButton;

	private CardDetailUI _cardDetail;
	private Action _onClose;
	private bool _isDetailEnable = true;
	/// <summary>
	/// -1 means no layer is applied; LayerMask.NameToLayer also returns -1 for an unknown name, so
	/// an unknown layerName leaves the layers as they are.
	/// </summary>
	private int _layer = -1;
	private int _maxCardNum = DEFAULT_MAX_CARD_NUM;
	/// <summary>
	/// One entry per copy, in the order added; the total count and each row's copies are derived
	/// from it, while _items holds one row per distinct card id.
	/// </summary>
	private readonly List<int> _cardIds = new List<int>();
	private readonly Dictionary<int, NguiObjs> _items = new Dictionary<int, NguiObjs>();

	private void Awake()
	{
		if (_itemTemplate != null)
		{
			// The template stays inactive so it never shows as a row; each clone is activated when
			// it is made.
			_itemTemplate.gameObject.SetActive(false);
		}
		if (_closeButton != null)
		{
			EventDelegate.Add(_closeButton.onClick, OnClickClose);
		}
	}

	public void Init(GameObject parent, CardDetailUI cardDetail, string deckName, Action onClose, string layerName, bool isDetailEnable, string className, int maxCardNum = DEFAULT_MAX_CARD_NUM)
	{
		if (parent != null)
		{
			transform.parent = parent.transform;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		}
		_cardDetail = cardDetail;
		_onClose = onClose;
		_isDetailEnable = isDetailEnable;
		_layer = string.IsNullOrEmpty(layerName) ? -1 : LayerMask.NameToLayer(layerName);
		if (_layer >= 0)
		{
			NGUITools.SetLayer(gameObject, _layer);
		}
		// SetMaxCardNum runs last and refreshes the count label against the new size.
		SetDeckName(deckName);
		SetClassName(className);
		SetMaxCardNum(maxCardNum);
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void SetDeckName(string deckName)
	{
		_deckNameLabel.text = deckName ?? string.Empty;
	}

	public void SetClassName(string className)
	{
		_classNameLabel.text = className ?? string.Empty;
	}

	public void SetMaxCardNum(int maxCardNum)
	{
		_maxCardNum = maxCardNum;
		UpdateCardNum();
	}

	public int getCardNum()
	{
		return _cardIds.Count;
	}

	/// <summary>The card bundles the rows need (one per distinct card), to be loaded before addScrollItem.</summary>
	public List<string> GetLoadFileList(List<int> cardIds)
	{
		var list = new List<string>();
		if (cardIds == null)
		{
			return list;
		}
		foreach (int cardId in cardIds)
		{
			string path = ResourcesManager.GetAssetTypePath(cardId.ToString(), IsUnit(cardId) ? ResourcesManager.AssetLoadPathType.UnitCardMaterial : ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
			// Duplicate ids give the same path and are listed once: ids 100, 100, 200 yield two
			// paths.
			if (!list.Contains(path))
			{
				list.Add(path);
			}
		}
		return list;
	}

	/// <summary>Adds one copy of a card: a new row for a new card, otherwise one more on its row.</summary>
	public void addScrollItem(int cardId)
	{
		_cardIds.Add(cardId);
		NguiObjs item;
		if (!_items.TryGetValue(cardId, out item))
		{
			// A new card id gets a row cloned from the template under the grid; later copies of it
			// only update that row.
			item = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject).GetComponent<NguiObjs>();
			item.gameObject.SetActive(true);
			item.name = cardId.ToString();
			if (_layer >= 0)
			{
				NGUITools.SetLayer(item.gameObject, _layer);
			}
			// The row object carries the card id in CharIdx; this same object is handed to the
			// card detail on click.
			NGUITools.AddMissingComponent<CharIdx>(item.gameObject).SetCardId(cardId);
			var card = CardMaster.GetInstance().GetCardParameterFromId(cardId);
			bool isUnit = IsUnit(cardId);
			item.labels[0].text = card.Cost.ToString();
			item.labels[1].text = card.CardName;
			item.textures[0].mainTexture = ResourcesManager.LoadObject<Texture>(ResourcesManager.GetAssetTypePath("log_" + cardId + "0", isUnit ? ResourcesManager.AssetLoadPathType.UnitHeader : ResourcesManager.AssetLoadPathType.OtherHeader, true));
			if (_scrollView != null)
			{
				NGUITools.AddMissingComponent<UIDragScrollView>(item.gameObject).scrollView = _scrollView;
			}
			UIEventListener.Get(item.gameObject).onClick = OnClickItem;
			_items.Add(cardId, item);
			// The grid re-lays out its rows so the new row takes its place at the end.
			_grid.repositionNow = true;
		}
		// Copies are recounted from the full list: adding card 100 three times shows ×3 on its row
		// and 3/40 in the count.
		item.labels[2].text = "×" + CountOf(cardId);
		UpdateCardNum();
	}

	public void RemoveData()
	{
		foreach (var item in _items.Values)
		{
			// Only cloned rows are in _items, so the template itself survives and later adds still
			// work.
			Destroy(item.gameObject);
		}
		_items.Clear();
		_cardIds.Clear();
		UpdateCardNum();
	}

	public void ResetScroll()
	{
		_grid.Reposition();
		_scrollView.ResetPosition();
	}

	public void ResetScrollImmediately()
	{
		// Stops any running spring motion first, so the reset is not fought by an earlier scroll
		// animation.
		_scrollView.DisableSpring();
		ResetScroll();
	}

	private int CountOf(int cardId)
	{
		int count = 0;
		// A linear scan over every copy, run on each add.
		foreach (int id in _cardIds)
		{
			if (id == cardId) count++;
		}
		return count;
	}

	private void UpdateCardNum()
	{
		if (_cardNumLabel != null)
		{
			_cardNumLabel.text = _cardIds.Count + "/" + _maxCardNum;
		}
	}

	private static bool IsUnit(int cardId)
	{
		var type = CardMaster.GetInstance().GetCardParameterFromId(cardId).CharType;
		// Anything but a spell, field or chant field counts as a unit, which selects the unit
		// material and header paths instead of the spell and other ones.
		return type != CardBasePrm.CharaType.SPELL && type != CardBasePrm.CharaType.FIELD && type != CardBasePrm.CharaType.CHANT_FIELD;
	}

	private void OnClickItem(GameObject go)
	{
		// Clicks do nothing when detail was disabled in Init or no detail UI was given.
		if (!_isDetailEnable || _cardDetail == null)
		{
			return;
		}
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		_cardDetail.gameObject.SetActive(true);
		_cardDetail.OnPushCardDetailOn(go);
	}

	private void OnClickClose()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
		// The window is hidden before the callback runs, so the callback sees it already inactive.
		SetActive(false);
		if (_onClose != null)
		{
			_onClose();
		}
	}
}
