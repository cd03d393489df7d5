/*
 * Reads a period id and its announce, begin and end times from JSON. The times go through
 * DateTime.Parse, which throws on unparsable text. Null data gives id 0 and DateTime's default
 * value for all three times.
 */
using LitJson;
using System;

namespace Wizard.Scripts.Network.Data.TableData.TotalBpReward
{
	public class Period
	{
		#region public.

		public int id;

		public DateTime announceTime;

		public DateTime beginTime;

		public DateTime endTime;
		#endregion

		public Period(JsonData data = null)
		{
			if (data == null)
			{
				Initialize();
				return;
			}

			id = data["id"].ToInt();
			announceTime = DateTime.Parse(data["announce_time"].ToString());
			beginTime =  DateTime.Parse(data["begin_time"].ToString());
			endTime = DateTime.Parse(data["end_time"].ToString());
		}

		#region private.

		private void Initialize()
		{
			id = 0;
			announceTime = new DateTime();
			beginTime = new DateTime();
			endTime = new DateTime();
		}
		#endregion
	}
}
