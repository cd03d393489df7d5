/*
 * The crystal shop inside the buy-crystal dialog: the player's crystals and one row per store product (name and
 * price from PaymentPC on the desktop players, from PaymentImpl on the phones). Tapping a row selects it; the dialog's
 * first button buys the selected product (the dialog stays open so the purchase can finish and the count refresh),
 * the second closes it; a link opens the fund settlement notice.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard;

public class CreateItemList : MonoBehaviour
{
	private static CreateItemList instance;

	[SerializeField]
	private UILabel _crystalLabel;
	[SerializeField]
	private UIGrid _grid;
	[SerializeField]
	private UIButton _itemTemplate;

	private string _selectedProductId;

	public DialogBase ParentDialogBase { get; set; }

	public static CreateItemList GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Start()
	{
		UpdateCrystalCount();
		List<string> ids;
		Dictionary<string, string> names, prices;
		if (PaymentPC.IsPlatform)
		{
			PaymentPC payment = PaymentPC.GetInstance();
			ids = payment.ProductIdList; names = payment.ProductNameList; prices = payment.FormatProductPriceList;
		}
		else
		{
			PaymentImpl payment = PaymentImpl.GetInstance();
			ids = payment.ProductIdList; names = payment.ProductNameList; prices = payment.FormatProductPriceList;
		}
		foreach (string productId in ids)
		{
			string id = productId;
			string name, price;
			if (!names.TryGetValue(id, out name)) name = id;
			prices.TryGetValue(id, out price);
			GameObject row = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject);
			row.name = id;
			row.SetActive(true);
			UILabel label = row.GetComponentInChildren<UILabel>();
			if (label == null) label = row.AddComponent<UILabel>();
			label.text = name + " " + price;
			row.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => { _selectedProductId = id; }));
		}
		_itemTemplate.gameObject.SetActive(false);
		_grid.Reposition();
	}

	public void UpdateCrystalCount()
	{
		_crystalLabel.text = PlayerStaticData.UserCrystalCount.ToString();
	}

	public void BirthUpdateButtonClickCallBack()
	{
		if (string.IsNullOrEmpty(_selectedProductId))
		{
			return;
		}
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		if (PaymentPC.IsPlatform)
		{
			PaymentPC.GetInstance().purchaceStart(_selectedProductId);
		}
		else
		{
			PaymentImpl.GetInstance().purchaceStart(_selectedProductId);
		}
	}

	/// <summary>The dialog's link to the fund settlement notice (the legal page on prepaid crystals).</summary>
	public void OnClickFundSettlement()
	{
		UIManager.GetInstance().OpenWebView(UIManager.WebViewType.FUND_SETTLEMENT);
	}

	public void BirthCancelButtonClickCallBack()
	{
		ParentDialogBase.Close();
	}
}
