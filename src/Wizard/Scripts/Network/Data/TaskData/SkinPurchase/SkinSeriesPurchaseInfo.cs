/*
 * One leader-skin series in the shop: its sale info, the skins sold in it, the bonus rewards for
 * owning the whole series and whether that bonus has been received. The lists are created at
 * construction and filled in place.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.SkinPurchase
{
	public class SkinSeriesPurchaseInfo
	{
		/// <summary>
		/// Whether the series bonus has been received
		/// </summary>
		public enum RewardStatus
		{
			not_got,
			got,
		}

		private List<SkinProductInfo> _productList = new List<SkinProductInfo>();
		public List<SkinProductInfo> productList
		{
			get { return _productList; }
		}

		private List<int> _rewardTypeList = new List<int>();
		public List<int> rewardTypeList
		{
			get { return _rewardTypeList; }
		}

		private List<int> _rewardDetailIdList = new List<int>();
		public List<int> rewardDetailIdList
		{
			get { return _rewardDetailIdList; }
		}

		private List<int> _rewardNumList = new List<int>();
		public List<int> rewardNumList
		{
			get { return _rewardNumList; }
		}

		public int series_id { get; set; }

		/// <summary>
		/// Whether the player owns every skin of the series
		/// </summary>
		public bool is_completed { get; set; }

		public RewardStatus _rewardStatus { get; set; }

		public ShopCommonSaleInfo saleInfo { get; set; }
	}
}
