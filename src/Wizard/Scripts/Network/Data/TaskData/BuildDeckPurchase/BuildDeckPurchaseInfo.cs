/*
 * Holds the list of build-deck series, which is created at construction and exposed without a
 * setter, so it is never null.
 */
using System.Collections.Generic;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
	public class BuildDeckPurchaseInfo
	{
		private List<BuildDeckSeriesPurchaseInfo> _seriesList = new List<BuildDeckSeriesPurchaseInfo>();
		public List<BuildDeckSeriesPurchaseInfo> seriesList
		{
			get { return _seriesList; }
		}
	}
}
