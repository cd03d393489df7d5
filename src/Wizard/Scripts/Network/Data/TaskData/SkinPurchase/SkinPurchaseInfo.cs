/*
 * Holds the list of skin series, which is created at construction and exposed without a setter, so
 * it is never null.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.SkinPurchase
{
	public class SkinPurchaseInfo
	{
		private List<SkinSeriesPurchaseInfo> _SeriesList = new List<SkinSeriesPurchaseInfo>();
		public List<SkinSeriesPurchaseInfo> seriesList
		{
			get { return _SeriesList; }
		}
	}
}
