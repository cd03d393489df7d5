/*
 * Builds the dialog for buying one card pack with tickets, rupies or crystals, and keeps its skip
 * toggle in step with the GachaUI that opened it. InitBuyMeansByPackId must run before Start,
 * since Start reads m_gachaUI. It loads the pack's textures, shows the player's balances, disables
 * all three purchase buttons and then walks the pack's child gacha entries. Each entry that
 * matches the single or multi mode fills in its currency's labels and may enable and wire that
 * button. A click plays a sound, passes the entry and pack count to GachaUI.PurchaseCardPack and
 * closes the dialog.
 */
using UnityEngine;

namespace Wizard
{
	public class GachaSelectBuyMeansDialog : MonoBehaviour
	{
		[SerializeField] private UITexture m_PackLogo;
		
		[SerializeField] private UILabel m_buyPackLabel;
		
		[SerializeField] private UITexture m_TicketIcon;
		
		[SerializeField] private UIToggle SkipToggleBtn;
		
		[SerializeField] private UILabel m_LabelSkipBtn;
		
		[SerializeField] private UILabel m_packNumTicketLabel;
		
		[SerializeField] private UILabel m_packNumRupyLabel;
		
		[SerializeField] private UILabel m_packNumCrystalLabel;
		
		[SerializeField] private UILabel m_haveTicketLabel;
		
		[SerializeField] private UILabel m_haveRupyLabel;
		
		[SerializeField] private UILabel m_haveCrystalLabel;
		
		[SerializeField] private UILabel m_costTicketLabel;
		
		[SerializeField] private UILabel m_costRupyLabel;
		
		[SerializeField] private UILabel m_costCrystalLabel;
		
		[SerializeField] private UIButton m_buttonTicket;
		
		[SerializeField] private UIButton m_buttonRupy;
		
		[SerializeField] private UIButton m_buttonCrystal;
		
		/// <summary>
		/// Assigned in InitBuyMeansByPackId and read by Start, OnChangeSkipBtn and the purchase
		/// handlers, so it is null until Init has run.
		/// </summary>
		private GachaUI m_gachaUI = null;
		
		/// <summary>
		/// The dialog that each purchase handler closes after it starts a purchase.
		/// </summary>
		private DialogBase m_dialog = null;
		
		/// <summary>
		/// Caption labels; Start fills their text once.
		/// </summary>
		[SerializeField] private UILabel m_labelHaveTicketTxt;
		[SerializeField] private UILabel m_labelHaveCoinTxt;
		[SerializeField] private UILabel m_labelHaveCrystalTxt;
		[SerializeField] private UILabel m_labelCostTicketTxt;
		[SerializeField] private UILabel m_labelCostCoinTxt;
		[SerializeField] private UILabel m_labelCostCrystalTxt;

		/// <summary>
		/// Start sets the three cost units and Init sets the coin and crystal held units. The
		/// ticket held unit is set only when a ticket child entry is found.
		/// </summary>
		[SerializeField] private UILabel m_labelCostTicketUnit;
		[SerializeField] private UILabel m_labelCostCoinUnit;
		[SerializeField] private UILabel m_labelCostCrystalUnit;
		[SerializeField] private UILabel m_labelHaveTicketUnit;
		[SerializeField] private UILabel m_labelHaveCoinUnit;
		[SerializeField] private UILabel m_labelHaveCrystalUnit;

		/// <summary>
		/// Needs m_gachaUI to be set already, because it copies isSkipOpen into the toggle.
		/// </summary>
		private void Start()
		{
			SystemText systemText = Data.SystemText;
			
			m_labelHaveTicketTxt.text = systemText.Get("Shop_0063");
			m_labelHaveCrystalTxt.text = systemText.Get("Shop_0064");
			m_labelHaveCoinTxt.text = systemText.Get("Shop_0065");
			m_labelCostTicketTxt.text = systemText.Get("Shop_0060");
			m_labelCostCrystalTxt.text = systemText.Get("Shop_0061");
			m_labelCostCoinTxt.text = systemText.Get("Shop_0062");
			
			m_labelCostTicketUnit.text = systemText.Get("Common_0117");
			m_labelCostCoinUnit.text = systemText.Get("Common_0120");
			m_labelCostCrystalUnit.text = systemText.Get("Common_0116");

			m_LabelSkipBtn.text = systemText.Get("Shop_0024");

			// The onChange listener was added in Init, so this assignment can call
			// OnChangeSkipBtn. Its equality check then returns at once, so no sound plays and
			// nothing is written back.
			if (m_gachaUI.isSkipOpen) {
				SkipToggleBtn.value = true;
			} else {
				SkipToggleBtn.value = false;
			}
		}

		/// <summary>
		/// isMulti decides which child entries are used: the three *_MULTI types, or the three
		/// single types.
		/// </summary>
		public void InitBuyMeansByPackId (DialogBase dialog, GachaUI gachaUI, PackConfig packConfig, bool isMulti)
		{
			SystemText systemText = Data.SystemText;
			
			Cute.ResourcesManager resManager = Cute.Toolbox.ResourcesManager;
			
			m_gachaUI = gachaUI;

			m_dialog = dialog;

			// The asset name comes from parent_gacha_id. For example, id 5 gives
			// "card_pack_5_logo_02".
			m_PackLogo.mainTexture = resManager.LoadObject (
				(resManager.GetAssetTypePath (string.Format ("card_pack_{0}_logo_02", packConfig.parent_gacha_id),
				                               Cute.ResourcesManager.AssetLoadPathType.ShopCardPack , true))
				                          , true) as Texture;

			// Two system texts joined by a line break, with the first one filled with the pack
			// title.
			m_buyPackLabel.text = systemText.Get ("Shop_0047", new string[] {
				packConfig.gacha_title
			}) + "\n" + systemText.Get ("Shop_0048");
			
			m_TicketIcon.mainTexture = resManager.LoadObject (
				(resManager.GetAssetTypePath (string.Format ("card_pack_{0}_icon", packConfig.parent_gacha_id),
				                              Cute.ResourcesManager.AssetLoadPathType.ShopCardPack , true))
				                         , true) as Texture;
			
			m_haveCrystalLabel.text = PlayerStaticData.UserCrystalCount.ToString ();
			m_labelHaveCrystalUnit.text = systemText.Get ("Common_0116");//userCrystal
			m_haveRupyLabel.text = PlayerStaticData.UserRupyCount.ToString ();
			m_labelHaveCoinUnit.text = systemText.Get ("Common_0120");//rupy
			
			// All buttons start disabled. Only a matching child entry, and for some types enough
			// balance or a count above zero, turns one back on.
			m_buttonTicket.isEnabled = false;
			m_buttonRupy.isEnabled = false;
			m_buttonCrystal.isEnabled = false;
			
			// Default pack-count text of 10 for all three buttons. A matching entry overwrites it,
			// but the multi path leaves it at 10 when packNum is 0.
			m_packNumCrystalLabel.text = systemText.Get ("Shop_0046", new string[] {
				10.ToString ()
			});
			
			m_packNumTicketLabel.text = systemText.Get ("Shop_0046", new string[] {
				10.ToString ()
			});
			
			m_packNumRupyLabel.text = systemText.Get ("Shop_0046", new string[] {
				10.ToString ()
			});
			
			// If two entries share a currency type, the later one overwrites the labels. Because
			// onClick is cleared first, the later entry's handler replaces the earlier one.
			for (int i = 0; i < packConfig.child_gacha_info.Count; ++i) {
				
				PackChildGachaInfo childConfig = packConfig.child_gacha_info [i];
				if (isMulti) {
					if (childConfig.type_detail == (int)GachaUI.CardPackType.CRYSTAL_MULTI
					    || childConfig.type_detail == (int)GachaUI.CardPackType.TICKET_MULTI 
					    || childConfig.type_detail == (int)GachaUI.CardPackType.RUPY_MULTI) {
						SetButtonsForMulti (childConfig);
					}
				} else {
					if (childConfig.type_detail == (int)GachaUI.CardPackType.CRYSTAL 
					    || childConfig.type_detail == (int)GachaUI.CardPackType.TICKET 
					    || childConfig.type_detail == (int)GachaUI.CardPackType.RUPY) {
						SetButtonsForSinglePack (childConfig);
					}
				}
			}
			
			// Runs after the loop so ShopCommonUtility receives each button in its final enabled
			// state, together with that button's pack-count label.
			SetButtonsLabelStyle ();

			// Registered after the buttons are set up. Start's initial toggle assignment is
			// harmless because of the check in OnChangeSkipBtn.
			EventDelegate.Add (SkipToggleBtn.onChange, OnChangeSkipBtn);
		}
		
		/// <summary>
		/// Single purchases always use a count of 1. The crystal button is enabled without a
		/// balance check. Ticket needs item_number &gt;= cost and rupy needs UserRupyCount &gt;=
		/// cost. For example, a cost of 100 with 80 tickets shows the cost but leaves the button
		/// disabled.
		/// </summary>
		private void SetButtonsForSinglePack (PackChildGachaInfo config)
		{
			SystemText systemText = Data.SystemText;
			
			int packNum = 1;
			
			switch ((GachaUI.CardPackType)config.type_detail) {
			case GachaUI.CardPackType.CRYSTAL:
				m_costCrystalLabel.text = config.cost.ToString ();
				
				m_packNumCrystalLabel.text = systemText.Get ("Shop_0046", new string[] {
					packNum.ToString ()
				});
				
				m_buttonCrystal.isEnabled = true;
				
				// Clearing first leaves exactly one purchase handler on the button.
				m_buttonCrystal.onClick.Clear ();
				
				m_buttonCrystal.onClick.Add (
					new EventDelegate (delegate() {
						// The delegate captures config and packNum, so the click buys this entry.
						ButtonCrystal (config, packNum);
					}));
				break;
			case GachaUI.CardPackType.TICKET:
				// The ticket balance shown comes from the child entry's item_number, not from
				// PlayerStaticData.
				m_haveTicketLabel.text = config.item_number.ToString ();
				m_labelHaveTicketUnit.text = systemText.Get ("Common_0117");//ticket
				
				m_costTicketLabel.text = config.cost.ToString ();
				
				m_packNumTicketLabel.text = systemText.Get ("Shop_0046", new string[] {
					packNum.ToString ()
				});
				
				if (config.item_number >= config.cost) {
					m_buttonTicket.isEnabled = true;
					
					m_buttonTicket.onClick.Clear ();
					
					m_buttonTicket.onClick.Add (
						new EventDelegate (delegate() {
							ButtonTicket (config, packNum);
					}));
				}
				break;
			case GachaUI.CardPackType.RUPY:
				m_costRupyLabel.text = config.cost.ToString ();
				
				m_packNumRupyLabel.text = systemText.Get ("Shop_0046", new string[] {
					packNum.ToString ()
				});
				
				if (PlayerStaticData.UserRupyCount >= config.cost) {
					m_buttonRupy.isEnabled = true;
					
					m_buttonRupy.onClick.Clear ();
					
					m_buttonRupy.onClick.Add (
						new EventDelegate (delegate() {
							ButtonRupy (config, packNum);
						}));
				}
				break;
			}
		}
		
		/// <summary>
		/// packNum is the count GachaUI allows for this entry. estimatedAmountUse is cost times
		/// packNum, so cost 100 and packNum 3 gives 300. When packNum is 0, the cost label shows
		/// cost times 10, for example 1000.
		/// </summary>
		private void SetButtonsForMulti (PackChildGachaInfo config)
		{
			SystemText systemText = Data.SystemText;
			
			int packNum = GachaUI.GetAblePackNumByGachaInfo(config);
			int estimatedAmountUse = (config.cost * packNum);

			switch ((GachaUI.CardPackType)config.type_detail) {
			case GachaUI.CardPackType.CRYSTAL_MULTI:
				// The crystal button is enabled and wired regardless of packNum. When packNum is
				// 0, a click passes 0 as the count.
				m_buttonCrystal.isEnabled = true;
				
				if(packNum > 0)
				{
					m_packNumCrystalLabel.text = systemText.Get ("Shop_0046", new string[] {
						packNum.ToString ()
					});
					
					m_costCrystalLabel.text = estimatedAmountUse.ToString ();
				}
				else
				{
					m_costCrystalLabel.text = (config.cost * 10).ToString ();
				}
				
				m_buttonCrystal.onClick.Clear ();
				
				m_buttonCrystal.onClick.Add (
					new EventDelegate (delegate() {
						ButtonCrystal (config, packNum);
					}));
				break;
			case GachaUI.CardPackType.TICKET_MULTI:
				m_haveTicketLabel.text = config.item_number.ToString ();
				m_labelHaveTicketUnit.text = systemText.Get ("Common_0117");//ticket
				
				// Tickets and rupies enable their button only when at least one pack can be
				// bought.
				if(packNum > 0)
				{
					m_packNumTicketLabel.text = systemText.Get ("Shop_0046", new string[] {
						packNum.ToString ()
					});
					
					m_costTicketLabel.text = estimatedAmountUse.ToString ();
					
					m_buttonTicket.isEnabled = true;
					
					m_buttonTicket.onClick.Clear ();
					
					m_buttonTicket.onClick.Add (
						new EventDelegate (delegate() {
							ButtonTicket (config, packNum);
					}));
				}
				else
				{
					m_costTicketLabel.text = (config.cost * 10).ToString ();
				}
				break;
			case GachaUI.CardPackType.RUPY_MULTI:
				if(packNum > 0)
				{
					m_packNumRupyLabel.text = systemText.Get ("Shop_0046", new string[] {
						packNum.ToString ()
					});
					
					m_costRupyLabel.text = estimatedAmountUse.ToString ();
					
					m_buttonRupy.isEnabled = true;
					
					m_buttonRupy.onClick.Clear ();
					
					m_buttonRupy.onClick.Add (
						new EventDelegate (delegate() {
							ButtonRupy (config, packNum);
						}));
				}
				else
				{
					m_costRupyLabel.text = (config.cost * 10).ToString ();
				}
				break;
			}
		}
		
		/// <summary>
		/// Passes each button with the label that shows its pack count.
		/// </summary>
		private void SetButtonsLabelStyle ()
		{
			ShopCommonUtility.SetButtonLabelStyle (m_buttonTicket, m_packNumTicketLabel);
			ShopCommonUtility.SetButtonLabelStyle (m_buttonRupy, m_packNumRupyLabel);
			ShopCommonUtility.SetButtonLabelStyle (m_buttonCrystal, m_packNumCrystalLabel);
		}

		/// <summary>
		/// The three handlers are identical apart from the button they serve. Each one plays the
		/// decide sound, requests the purchase and closes the dialog without a selection.
		/// </summary>
		private void ButtonCrystal (PackChildGachaInfo config, int buyNum)
		{
			GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
			
			m_gachaUI.PurchaseCardPack (config, buyNum);
			
			m_dialog.CloseWithoutSelect ();
		}
		
		private void ButtonTicket (PackChildGachaInfo config, int buyNum)
		{
			GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
			
			m_gachaUI.PurchaseCardPack (config, buyNum);
			
			m_dialog.CloseWithoutSelect ();
		}
		
		private void ButtonRupy (PackChildGachaInfo config, int buyNum)
		{
			GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
			
			m_gachaUI.PurchaseCardPack (config, buyNum);
			
			m_dialog.CloseWithoutSelect ();
		}

		/// <summary>
		/// Returns early when the toggle already matches GachaUI, for example on Start's sync.
		/// Otherwise it writes the new value back and plays the on or off sound.
		/// </summary>
		private void OnChangeSkipBtn()
		{
			if (SkipToggleBtn.value == m_gachaUI.isSkipOpen) {
				return;
			}
			
			if (SkipToggleBtn.value) {
				m_gachaUI.isSkipOpen = true;
				
				GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_TOGGLE_ON);
			} else {
				m_gachaUI.isSkipOpen = false;
				
				GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_TOGGLE_OFF);
			}
		}
	}
}
