/*
 * Describes one build-deck product. The card and reward lists are created at construction and
 * exposed without setters, so they are never null and are filled in place. The ids, deck code,
 * purchase counts and sale info are plain settable properties.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
	public class BuildDeckProductInfo
	{
		private List<BuildDeckCard> _cardList = new List<BuildDeckCard>();
		/// <summary>
		/// パック購入カード情報リスト
		/// </summary>
		public List<BuildDeckCard> cardList
		{
			get { return _cardList; }
		}

		private List<int> _rewardTypeList= new List<int>();
		/// <summary>
		/// ガチャ報酬タイプリスト(カード・スリーブ・エンブレム)
		/// </summary>
		public List<int> rewardTypeList
		{
			get { return _rewardTypeList; }
		}

		private List<int> _rewardDetailIdList= new List<int>();
		/// <summary>
		///ガチャ報酬ディテールIdリスト 
		/// </summary>
		public List<int> rewardDetailIdList
		{
			get { return _rewardDetailIdList; }
		}

		private List<int> _rewardNumList= new List<int>();
		/// <summary>
		/// ガチャ報酬数リスト
		/// </summary>
		public List<int> rewardNumList
		{
			get { return _rewardNumList; }
		}
		
		/// <summary>
		/// 商品ID.
		/// </summary>
		/// <value>The product identifier.</value>
		public int product_id
		{
			get;
			set;
		}
		/// <summary>
		/// デッキコード.
		/// </summary>
		public string deck_code
		{
			get;
			set;
		}
		/// <summary>
		/// リーダーID.
		/// </summary>
		public int leader_id
		{
			get;
			set;
		}
		/// <summary>
		/// 購入上限.
		/// </summary>
		public int purchase_num_max
		{
			get;
			set;
		}
		/// <summary>
		/// 購入した数.
		/// </summary>
		public int purchase_num_current
		{
			get;
			set;
		}
		/// <summary>
		/// 新規かどうか
		/// </summary>
		public bool is_first_price
		{
			get;
			set;
		}
		/// <summary>
		/// 購入完了かどうか（簡易処理）
		/// </summary>
		public bool is_purchased
		{
			get
			{
				// The product counts as sold out once purchases reach the cap: with max 3, current
				// 2 gives false and current 3 gives true. If max is left at its default of 0, the
				// result is already true.
				if (purchase_num_max <= purchase_num_current) return true;
				return false;
			}
		}

		/// <summary>
		/// 購入ガチャ(交換所など共通)
		/// </summary>
		public ShopCommonSaleInfo saleInfo
		{
			get;
			set;
		}
	}
}
