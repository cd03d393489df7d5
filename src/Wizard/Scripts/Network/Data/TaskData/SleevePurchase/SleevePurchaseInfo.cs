/*
 * Describes sleeves on sale as a tree: the purchase info holds series, each series holds products,
 * and each product holds its sleeve IDs, its two optional prices and a purchased flag. Every list
 * is created together with its owner and exposed through a getter only, so the reference never
 * changes and callers fill it by adding to it.
 */
using System.Collections.Generic;

/// スリーブ購入情報.
namespace Wizard.Scripts.Network.Data.TaskData.SleevePurchase
{
	public class SleevePurchaseInfo
	{
		/// <summary>シリーズ一覧.</summary>
		private List<SleeveSeriesPurchaseInfo> m_SeriesList = new List<SleeveSeriesPurchaseInfo>();

		/// <summary>シリーズ一覧.</summary>
		public List<SleeveSeriesPurchaseInfo> seriesList
		{
			get { return this.m_SeriesList; }
		}
	}
	public class SleeveSeriesPurchaseInfo
	{
		/// <summary>シリーズID.</summary>
		public int series_id		{ get; set; }
		/// <summary>商品一覧.</summary>
		private List<SleeveProductInfo> m_ProductList	= new List<SleeveProductInfo>();

		/// <summary>商品一覧.</summary>
		public List<SleeveProductInfo> productList
		{
			get { return this.m_ProductList; }
		}
	}
	public class SleeveProductInfo
	{
		/// <summary>商品ID.</summary>
		public int product_id			{ get; set; }
		/// <summary>商品名.</summary>
		public string name				{ get; set; }
		/// <summary>クリスタルによる価格.</summary>
		public int? cost_crystal		{ get; set; }
		/// <summary>ルーピーによる価格.</summary>
		public int? cost_rupy			{ get; set; }

		/// <summary>スリーブIDs.</summary>
		private List<int> m_SleeveIdList = new List<int>();

		/// <summary>スリーブIDs.</summary>
		public List<int> sleeveIdList
		{
			get { return this.m_SleeveIdList; }
		}

		/// <summary>無料判定.</summary>
		public bool is_free
		{
			// Returns true only when both prices are present and neither is above zero. Crystal 0
			// and rupy 0 gives true, crystal 0 with rupy null gives false, and crystal 0 with rupy
			// 100 gives false.
			get
			{
				if (this.cost_crystal != null && this.cost_rupy != null)
				{
					if(this.cost_crystal <= 0 && this.cost_rupy <= 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>購入済み判定.</summary>
		public bool is_purchased	{ get; set; }
	}
}
