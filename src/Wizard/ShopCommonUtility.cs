/*
 * Helpers the shop screens (card packs, sleeves, skins, build decks) share: the ways to pay, cost checks, the
 * purchase confirm, shortage and success popups, reward names, cost labels and button label colours.
 */
using System;
using LitJson;

namespace Wizard
{
	public static class ShopCommonUtility
	{
		/// <summary>How a product is paid for; sent to the server as sales_type.</summary>
		public enum SalesType
		{
			free = 0,
			crystal = 1,
			rupy = 2,
		}

		/// <summary>A buy label follows its button: normal colour when the button can be pressed, grey otherwise.</summary>
		public static void SetButtonLabelStyle(UIButton button, UILabel label)
		{
			label.color = button.isEnabled ? LabelDefine.TEXT_COLOR_BUTTON_ENABLE : LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
		}

		/// <summary>Whether the player can pay the product this way; onShortage runs when the balance is too low.</summary>
		public static bool IsHaveEnoughCost(ShopCommonSaleInfo info, SalesType costType, Action onShortage)
		{
			bool isEnough;
			switch (costType)
			{
			case SalesType.crystal:
				isEnough = info.costCrystal.HasValue && PlayerStaticData.UserCrystalCount >= info.costCrystal.Value;
				break;
			case SalesType.rupy:
				isEnough = info.costRupy.HasValue && PlayerStaticData.UserRupyCount >= info.costRupy.Value;
				break;
			default:
				isEnough = info.isFree;
				break;
			}
			if (!isEnough && onShortage != null)
			{
				onShortage();
			}
			return isEnough;
		}

		/// <summary>An empty purchase confirm dialog (decide and cancel); onDecide runs on decide.</summary>
		public static DialogBase CreateBasePopupPurchaseConfirm(EventDelegate onDecide)
		{
			SystemText text = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
			dialog.SetButtonText(text.Get("Common_0003"), text.Get("Common_0005"));
			dialog.SetButtonDelegate(onDecide);
			return dialog;
		}

		/// <summary>The confirm dialog for buying a product with crystals or rupies, showing the balance before and after.</summary>
		public static DialogBase CreatePurchaseConfirmPopup(ShopCommonSaleInfo info, SalesType costType, PurchaseConfirm prefab, Action buyApiFunc)
		{
			DialogBase dialog = CreateBasePopupPurchaseConfirm(new EventDelegate(() => buyApiFunc()));
			PurchaseConfirm confirm = UnityEngine.Object.Instantiate(prefab);
			dialog.SetObj(confirm.gameObject);
			string message = Data.SystemText.Get("Shop_0101", (info.name ?? string.Empty).Replace("\n", string.Empty));
			if (costType == SalesType.rupy)
			{
				confirm.SetRupyConfirmDialog(info.costRupy.GetValueOrDefault(), message, PlayerStaticData.UserRupyCount);
			}
			else
			{
				confirm.SetClystalConfirmDialog(info.costCrystal.GetValueOrDefault(), message, PlayerStaticData.UserCrystalCount);
			}
			return dialog;
		}

		public static DialogBase CreateCrystalShortagePopup()
		{
			SystemText text = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetTitleLabel(text.Get("Dia_CrystalShortage_001_Title"));
			dialog.SetText(text.Get("Dia_CrystalShortage_001_Body"), false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
			dialog.SetButtonText(text.Get("Common_0004"));
			return dialog;
		}

		public static void CreateCrystalShorTagePopup()
		{
			CreateCrystalShortagePopup();
		}

		public static DialogBase CreatePurchaseSuccess(string productName)
		{
			SystemText text = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetTitleLabel(text.Get("Dia_PurchaseSuccess_001_Title"));
			dialog.SetText(text.Get("Dia_PurchaseSuccess_001_Body", productName), false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
			dialog.SetButtonText(text.Get("Common_0004"));
			return dialog;
		}

		/// <summary>Error callback of the deck code lookup: drops the loading mark and shows the error for the code.</summary>
		public static void OnResultCodeErrorDeckCodeInfo(int resultCode)
		{
			UIManager.GetInstance().closeInSceneCenterLoading(true);
			ErrorDialog.Dialog.Create(resultCode);
		}

		/// <summary>Name and number of a reward (reward_type, reward_detail_id, reward_number), named like the arena rewards.</summary>
		public static void GetRewardNames(int rewardType, int detailId, int num, out string head, out string body)
		{
			JsonData data = new JsonData();
			data["reward_type"] = rewardType;
			data["reward_detail_id"] = detailId;
			data["reward_number"] = num;
			var reward = new Scripts.Network.Data.TaskData.Arena.Reward(data);
			head = reward.item.name;
			body = Data.SystemText.Get("Common_0040", num.ToString());
		}

		/// <summary>One line of a product name cut to maxLength characters, "…" marking a cut.</summary>
		public static string TrimProductName(string name, int maxLength)
		{
			string line = (name ?? string.Empty).Replace("\n", string.Empty);
			return line.Length <= maxLength ? line : line.Substring(0, maxLength) + "…";
		}

		/// <summary>Shows the prices the product has (crystal, rupy) or the free mark.</summary>
		public static void SetCostInfo(ShopCommonSaleInfo info, UILabel crystalLabel, UILabel rupyLabel, UILabel freeLabel)
		{
			freeLabel.gameObject.SetActive(info.isFree);
			crystalLabel.gameObject.SetActive(!info.isFree && info.costCrystal.HasValue);
			rupyLabel.gameObject.SetActive(!info.isFree && info.costRupy.HasValue);
			if (info.costCrystal.HasValue) crystalLabel.text = info.costCrystal.Value.ToString();
			if (info.costRupy.HasValue) rupyLabel.text = info.costRupy.Value.ToString();
		}
	}
}
