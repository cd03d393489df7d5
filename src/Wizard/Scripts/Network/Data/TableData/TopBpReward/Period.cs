/*
 * Holds a reward period's id and its announce, begin and end times, parsed from JSON or zeroed
 * when no JSON is given.
 */
namespace Wizard.Scripts.Network.Data.TableData.TopBpReward
{
	using LitJson;
	using System;

	public class Period
	{
		public int id;
		public DateTime announceTime;
		public DateTime beginTime;
		public DateTime endTime;

		public Period(JsonData data = null)
		{
			// With no JSON, Initialize sets id to zero and all three times to default(DateTime).
			if (data == null)
			{
				this.Initialize();
				return;
			}
			this.id = data["id"].ToInt();
			// DateTime.Parse throws on a string it cannot read, which ends construction.
			this.announceTime = DateTime.Parse(data["announce_time"].ToString());
			this.beginTime = DateTime.Parse(data["begin_time"].ToString());
			this.endTime = DateTime.Parse(data["end_time"].ToString());
		}

		private void Initialize()
		{
			this.id = 0;
			this.announceTime = default(DateTime);
			this.beginTime = default(DateTime);
			this.endTime = default(DateTime);
		}
	}
}
