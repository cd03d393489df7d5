/*
 * One leader skin sold in the shop: the skin id, voice actor, description, sale info, the rewards
 * that come with it and whether it is already owned. The reward lists are filled in place.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.SkinPurchase
{
	public class SkinProductInfo
	{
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

		public int product_id { get; set; }
		public int leader_skin_id { get; set; }
		public string cv_name { get; set; }
		public string description { get; set; }
		public bool is_purchased { get; set; }
		public ShopCommonSaleInfo saleInfo { get; set; }
	}
}
