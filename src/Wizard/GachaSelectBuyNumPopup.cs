/*
 * Runs a popup for choosing how many packs of one multi child gacha entry to buy, between 1 and
 * the count GachaUI.GetAblePackNumByGachaInfo allows. Init stores the entry, sets up the
 * currency-specific button sprites, labels and icon, then hooks press events on the plus and minus
 * buttons. A tap changes the count by one on release. Holding a button repeats the step every
 * PRESS_TIME_FOR_CHANGE_NUM seconds through Update, and _isChangedNum stops the release from
 * adding one more step. Every count change goes through _UpdateBuyNumDisplays, which refreshes the
 * totals and the button states, and purchase hands the count to GachaUI and closes the dialog.
 */
using UnityEngine;

namespace Wizard 
{
	public class GachaSelectBuyNumPopup : UIBase 
	{
		/// <summary>
		/// The lowest count and the starting count. MinusBuyNum never goes below it.
		/// </summary>
		private const int 		DEFAULT_BUY_NUM 					= 1;

		/// <summary>
		/// Sprite names for the purchase button's normal and pressed states, one pair per currency.
		/// </summary>
		private const string 	BUY_BTN_OFF_CRYSTAL_SPRITE 			= "btn_input_03_off";
		
		private const string 	BUY_BTN_ON_CRYSTAL_SPRITE 			= "btn_input_03_on";
		
		private const string 	BUY_BTN_OFF_TICKET_SPRITE 			= "btn_input_04_off";
		
		private const string 	BUY_BTN_ON_TICKET_SPRITE 			= "btn_input_04_on";
		
		private const string 	BUY_BTN_OFF_RUPY_SPRITE 			= "btn_input_01_off";
		
		private const string 	BUY_BTN_ON_RUPY_SPRITE 				= "btn_input_01_on";

		[SerializeField] private UITexture	_PackLogo;
		
		[SerializeField] private UILabel	_buyPackLabel;
	
		[SerializeField] private UITexture	_iconTicket;
		
		[SerializeField] private UISprite 	_iconCrystal;
		
		[SerializeField] private UISprite 	_iconRupy;
		
		[SerializeField] private UIButton 	_buttonPlus;
		
		[SerializeField] private UIButton 	_buttonMinus;
		
		[SerializeField] private UIButton 	_buttonMax;
		
		[SerializeField] private UIButton 	_buttonPurchase;
		
		[SerializeField] private UILabel 	_labelHaveItemName;
		
		[SerializeField] private UILabel 	_labelHaveNumItems;
		
		[SerializeField] private UILabel 	_labelCostPerPack;
		
		[SerializeField] private UILabel 	_labelBuyNum;
		
		[SerializeField] private UILabel 	_labelBuyNumPurchaseBtn;
		
		[SerializeField] private UILabel 	_labelCostNamePurchaseBtn;
		
		[SerializeField] private UILabel 	_labelCostNumPurchaseBtn;

		[SerializeField] private UILabel 	_labelBtnMax;

		private GachaUI						_gachaUI 			= null;
		
		private DialogBase					_dialog				= null;

		private PackChildGachaInfo 			_gachaInfo 			= null;

		/// <summary>
		/// PlusBuyNum and MinusBuyNum keep this between DEFAULT_BUY_NUM and _ableBuyNum. OnBtnMax
		/// sets it straight to _ableBuyNum.
		/// </summary>
		private int 						_buyNum 			= DEFAULT_BUY_NUM;

		private int							_ableBuyNum			= DEFAULT_BUY_NUM;

		/// <summary>
		/// Set when a hold has stepped the count, so the release that follows does not step again.
		/// </summary>
		private bool 						_isChangedNum 		= false;

		private bool 						_isPressingPlusBtn 	= false;

		private bool 						_isPressingMinusBtn = false;

		/// <summary>
		/// Seconds since the press began or since the last repeated step. Update adds to it and
		/// each step resets it.
		/// </summary>
		private float 						_timePressingPlusBtn = 0.0f;

		private float 						_timePressingMinusBtn = 0.0f;

		/// <summary>
		/// The interval between repeated steps while a button is held. It is serialized, so the
		/// inspector value overrides 0.4.
		/// </summary>
		[SerializeField] private float 		PRESS_TIME_FOR_CHANGE_NUM = 0.4f;

		/// <summary>
		/// _gachaInfo must be stored first, because _InitBuyMeansDisplasys and
		/// _UpdateBuyNumDisplays both read it.
		/// </summary>
		public void Init(DialogBase dialog, GachaUI gachaUI, PackConfig packConfig, PackChildGachaInfo info)
		{
			_gachaInfo = info;
			
			_gachaUI = gachaUI;

			_dialog = dialog;

			_ableBuyNum = GachaUI.GetAblePackNumByGachaInfo (_gachaInfo);

			_InitBuyMeansDisplasys (packConfig.parent_gacha_id);

			string logoPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath (
				string.Format ("card_pack_{0}_logo_01", packConfig.parent_gacha_id) , 
				Cute.ResourcesManager.AssetLoadPathType.ShopCardPack , true);

			_PackLogo.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject (logoPath, true) as Texture;

			_buyPackLabel.text = Data.SystemText.Get ("Shop_0047"
			                                          , new string[] { packConfig.gacha_title }) + "\n" +
			                     										Data.SystemText.Get("Shop_0048");
			// The first refresh uses a count of 1. If _ableBuyNum is 1 or less, plus and max start
			// disabled.
			_UpdateBuyNumDisplays ();

			// onPress is assigned, not added, so this listener replaces any earlier one.
			UIEventListener.Get (_buttonPlus.gameObject).onPress = OnPressToPlusBtn;

			UIEventListener.Get (_buttonMinus.gameObject).onPress = OnPressToMinusBtn;
		}

		#region Plus/Minus Button Control
		/// <summary>
		/// Pressing plays a sound. Releasing adds one only if no hold step happened and minus is
		/// not held. Tap trace: the press resets the flag, and the release finds _isChangedNum
		/// false and calls PlusBuyNum. In a 1 s hold, Update steps at 0.4 s and 0.8 s, and the
		/// release adds nothing.
		/// </summary>
		private void OnPressToPlusBtn(GameObject go, bool state)
		{
			_isPressingPlusBtn = state;

			if (state == false)
			{
				if (_isChangedNum == false && _isPressingMinusBtn == false)
				{
					PlusBuyNum();
				}
			}
			else
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_TOGGLE_ON);
			}
			_timePressingPlusBtn = 0.0f;
			_isChangedNum = false;
		}

		private void OnPressToMinusBtn(GameObject go, bool state)
		{
			_isPressingMinusBtn = state;
			if (state == false)
			{
				if (_isChangedNum == false && _isPressingPlusBtn == false)
				{
					MinusBuyNum();
				}
			}
			else
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_TOGGLE_ON);
			}
			_timePressingMinusBtn = 0.0f;
			_isChangedNum = false;
		}

		/// <summary>
		/// Only one button repeats at a time. While both are held, the plus branch returns and
		/// nothing changes.
		/// </summary>
		private void Update()
		{
			if(_isPressingPlusBtn)
			{
				if (_isPressingMinusBtn)
				{
					return;
				}
				// Accumulating deltaTime and resetting on each step gives about one step per
				// PRESS_TIME_FOR_CHANGE_NUM, however uneven the frame rate.
				_timePressingPlusBtn += Time.deltaTime;
				if (_timePressingPlusBtn >= PRESS_TIME_FOR_CHANGE_NUM)
				{
					_timePressingPlusBtn = 0.0f;
					_isChangedNum = true;
					GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_BAR_SLIDE);
					PlusBuyNum();
				}

			}
			else if (_isPressingMinusBtn)
			{
				if (_isPressingPlusBtn)
				{
					return;
				}
				_timePressingMinusBtn += Time.deltaTime;
				if (_timePressingMinusBtn >= PRESS_TIME_FOR_CHANGE_NUM)
				{
					_timePressingMinusBtn = 0.0f;
					_isChangedNum = true;
					GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_BAR_SLIDE);
					MinusBuyNum();
				}

			}
		}

		private void PlusBuyNum() 
		{
			if (_buyNum >= _ableBuyNum) 
			{
				return;
			}

			_buyNum++;

			_UpdateBuyNumDisplays ();
		}

		private void MinusBuyNum() 
		{
			if(_buyNum <= DEFAULT_BUY_NUM)
			{
				return;
			}

			_buyNum--;

			_UpdateBuyNumDisplays ();
		}

		/// <summary>
		/// Disabling also clears the press state, so Update stops stepping at the limit even while
		/// the button is still held. A release after that calls PlusBuyNum, which returns at once
		/// at the cap.
		/// </summary>
		private void SetEnablePlusBtn(bool _isEnable)
		{
			_buttonPlus.isEnabled = _isEnable;

			if (_isEnable == false)
			{
				_isPressingPlusBtn = false;
				_timePressingPlusBtn = 0.0f;
				_isChangedNum = false;
			}
		}

		private void SetEnableMinusBtn(bool _isEnable)
		{
			_buttonMinus.isEnabled = _isEnable;

			if (_isEnable == false)
			{
				_isPressingMinusBtn = false;
				_timePressingMinusBtn = 0.0f;
				_isChangedNum = false;
			}
		}
		#endregion Plus/Minus Button Control

		#region On Button Event Functions

		/// <summary>
		/// Sends the chosen count with the entry to GachaUI and closes the dialog.
		/// </summary>
		public void OnBtnPurchase()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_BTN_DECIDE);

			_gachaUI.PurchaseCardPack (_gachaInfo, _buyNum);

			_dialog.CloseWithoutSelect ();
		}

		/// <summary>
		/// Jumps to the allowed maximum. The refresh then disables plus and max.
		/// </summary>
		public void OnBtnMax()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_TOGGLE_ON);

			_buyNum = _ableBuyNum;

			_UpdateBuyNumDisplays ();
		}
		#endregion On Button Event Functions

		/// <summary>
		/// Hides all three icons, then shows only the one for the entry's type. Any type other than
		/// the three multi types leaves every icon hidden and these labels unchanged. Only the
		/// ticket case loads a texture; rupy and crystal use sprites.
		/// </summary>
		private void _InitBuyMeansDisplasys(int parentGachaId)
		{
			_iconTicket.gameObject.SetActive(false);
			_iconRupy.gameObject.SetActive(false);
			_iconCrystal.gameObject.SetActive(false);

			SystemText systemText = Data.SystemText;

			switch (_gachaInfo.type_detail) 
			{
				case (int)GachaUI.CardPackType.TICKET_MULTI:
					_buttonPurchase.normalSprite = BUY_BTN_OFF_TICKET_SPRITE;
					_buttonPurchase.pressedSprite = BUY_BTN_ON_TICKET_SPRITE;
					
					_labelCostNamePurchaseBtn.text = systemText.Get ("Shop_0060");
					
					_labelHaveItemName.text = systemText.Get ("Shop_0063");
					
					// The ticket balance comes from the entry's item_number; rupy and crystal use
					// PlayerStaticData.
					_labelHaveNumItems.text = _gachaInfo.item_number.ToString ();
					
					_labelCostPerPack.text = systemText.Get ("Shop_0057" , new string[] { _gachaInfo.cost.ToString () });
					
					_iconTicket.gameObject.SetActive (true);
					
					string ticketIconPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(
						string.Format ("card_pack_{0}_icon", parentGachaId), 
						Cute.ResourcesManager.AssetLoadPathType.ShopCardPack , true);
					
					_iconTicket.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject (ticketIconPath, true) as Texture;
					
					break;
					
				case (int)GachaUI.CardPackType.RUPY_MULTI:
					_buttonPurchase.normalSprite = BUY_BTN_OFF_RUPY_SPRITE;
					_buttonPurchase.pressedSprite = BUY_BTN_ON_RUPY_SPRITE;
					
					_labelCostNamePurchaseBtn.text = systemText.Get ("Shop_0062");
					
					_labelHaveItemName.text = systemText.Get ("Shop_0065");
					
					_labelHaveNumItems.text = PlayerStaticData.UserRupyCount.ToString ();
					
					_labelCostPerPack.text = systemText.Get ("Shop_0059" , new string[] { _gachaInfo.cost.ToString () });
					
					_iconRupy.gameObject.SetActive (true);
					
					break;
					
				case (int)GachaUI.CardPackType.CRYSTAL_MULTI:
					_buttonPurchase.normalSprite = BUY_BTN_OFF_CRYSTAL_SPRITE;
					_buttonPurchase.pressedSprite = BUY_BTN_ON_CRYSTAL_SPRITE;
					
					_labelCostNamePurchaseBtn.text = systemText.Get ("Shop_0061");
					
					_labelHaveItemName.text = systemText.Get ("Shop_0064");
					
					_labelHaveNumItems.text = PlayerStaticData.UserCrystalCount.ToString ();
					
					_labelCostPerPack.text = systemText.Get ("Shop_0058" , new string[] { _gachaInfo.cost.ToString () });
					
					_iconCrystal.gameObject.SetActive (true);
					
					break;
			}
		}

		/// <summary>
		/// The total is count times cost per pack, so 3 packs at 100 each gives 300. Plus and max
		/// are disabled at or above _ableBuyNum, and minus at or below DEFAULT_BUY_NUM. The max
		/// button's style is applied after its enabled state is set.
		/// </summary>
		private void _UpdateBuyNumDisplays()
		{
			int totalCost = _buyNum * _gachaInfo.cost;
			
			_labelBuyNum.text = _buyNum.ToString ();
			_labelBuyNumPurchaseBtn.text = Data.SystemText.Get("Shop_0046" , new string[] { _buyNum.ToString () });
			_labelCostNumPurchaseBtn.text = totalCost.ToString ();
			
			if (_buyNum >= _ableBuyNum)
			 {
				SetEnablePlusBtn (false);
				_buttonMax.isEnabled = false;
			}
			else 
			{
				SetEnablePlusBtn (true);
				_buttonMax.isEnabled = true;
			}
			
			if (_buyNum <= DEFAULT_BUY_NUM) 
			{
				SetEnableMinusBtn (false);
			}
			else
			{
				SetEnableMinusBtn (true);
			}

			ShopCommonUtility.SetButtonLabelStyle (_buttonMax, _labelBtnMax);
		}
	}
}
