/*
 * Parses master point history. The list always starts empty, and for non-empty JSON each element
 * of histories becomes a MyMasterRanking appended in array order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.Scripts.Network.Data.TaskData.Ranking
{
	/// <summary>
	/// マスターポイント推移情報
	/// </summary>
	public class MyMasterPointHistories : HeaderData
	{
		#region public.

		public List<MyMasterRanking> rankingHistories;
		#endregion

		public MyMasterPointHistories() : base()
		{
			Initialize();
		}

		/// <summary>
		/// Calls the parameterless base, so this constructor reads the JSON only for histories.
		/// </summary>
		public MyMasterPointHistories(JsonData data) : base()
		{
			Initialize();

			if (data.Count < 1) return;

			for (int idx = 0; idx < data["histories"].Count; idx++)
			{
				JsonData d = data["histories"][idx];
				MyMasterRanking history = new MyMasterRanking(d);
				rankingHistories.Add(history);
			}
		}

		public void Initialize()
		{
			rankingHistories = new List<MyMasterRanking>();
		}
	}
}
