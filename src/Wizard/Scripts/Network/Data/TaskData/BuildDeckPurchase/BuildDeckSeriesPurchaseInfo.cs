/*
 * Holds one build-deck series. Its product list is created at construction and exposed without a
 * setter, so callers fill that same never-null list. The series id, text and path properties are
 * plainly settable.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
	public class BuildDeckSeriesPurchaseInfo
	{
		private List<BuildDeckProductInfo> _productList = new List<BuildDeckProductInfo>();
		public List<BuildDeckProductInfo> productList
		{
			get { return _productList; }
		}
		public int _seriesId
		{
			get;
			set;
		}
		public string _introduction
		{
			get;
			set;
		}
		public string _titlePath
		{
			get;
			set;
		}
		public string _drumrollPath
		{
			get;
			set;
		}

		public bool _isNew
		{get; set;}
	}
}
