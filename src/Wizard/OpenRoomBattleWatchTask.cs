/*
 * Asks to watch a room battle by room id and, on code 1, reads the reason watching may be refused.
 * The owner and visitor profiles and the node server URL are filled only when result_reason is 0.
 * is_admin is read in every case and written to GameMgr. The profiles and URL are instance fields,
 * so after a refusal they keep whatever they held, which is null on a fresh task.
 */
using System.Linq;
using Wizard;

namespace Wizard
{
	/// <summary>
	/// 戦闘観戦
	/// </summary>
	public class OpenRoomBattleWatchTask : BaseTask
	{
		/// <summary>
		/// 準備不可理由
		/// 0: 観戦受入可能
		/// 1: ルームからの退出アクションをした戦闘者
		/// 2: 戦闘終了
		/// 3: 応答不可能
		/// 4: データ不一致
		/// </summary>
		public int result_reason;

		/// <summary>
		/// Node root
		/// </summary>
		public string node_server_url;

		/// <summary>
		/// ルーム作成者の情報
		/// </summary>
		public UserInfo owner_info;

		/// <summary>
		/// ルーム訪問者の情報
		/// </summary>
		public UserInfo visitor_info;

		public class UserInfo
		{
			public int battlePoint;

			public int degreeId;

			public int emblemId;

			public string countryCode;

			public int rank;

			public string userName;

			public int viewerId;
		}

		public class OpenRoomBattleWatchTaskParam : BaseParam
		{
			public int room_id;
		}

		public OpenRoomBattleWatchTask() : base()
		{
			type = ApiType.Type.OpenRoomBattleWatch;
		}

		/// <summary>
		/// 引数
		/// </summary>
		public void SetParameter(int room_id)
		{
			OpenRoomBattleWatchTaskParam param = new OpenRoomBattleWatchTaskParam();

			param.room_id = room_id;

			Params = param;
		}

		protected override int Parse()
		{
			int code = base.Parse();
			if (code != 1)
			{
				return code;
			}

			var data = ResponseData["data"];
			this.result_reason = data["result_reason"].ToInt();
			if (this.result_reason == 0)
			{
				if (data.Keys.Contains("owner_info"))
				{
					// Each profile is parsed only if its key is present, so one side can stay
					// null.
					this.ParseUserInfo(data["owner_info"], ref this.owner_info);
				}

				if (data.Keys.Contains("visitor_info"))
				{
					this.ParseUserInfo(data["visitor_info"], ref this.visitor_info);
				}

				node_server_url = data["node_server_url"].ToString();
			}

			if (data.Keys.Contains("is_admin"))
			{
				// Convert.ToBoolean is true for any nonzero value: 1 gives true and 0 gives false.
				// A missing key also sets false.
				GameMgr.GetIns().IsAdmin = System.Convert.ToBoolean(data["is_admin"].ToInt());
			}
			else
			{
				GameMgr.GetIns().IsAdmin = false;
			}

			return code;
		}
		private void ParseUserInfo(LitJson.JsonData receive, ref UserInfo info)
		{
			// ref lets a new UserInfo be written into the field; null input leaves the field as it
			// was.
			if (receive == null) return;

			info = new UserInfo();
			info.viewerId = receive["viewer_id"].ToInt();
			info.battlePoint = receive["battlePoint"].ToInt();
			info.degreeId = receive["degreeId"].ToInt();
			info.emblemId = receive["emblemId"].ToInt();
			info.countryCode = receive["country_code"].ToString();
			info.rank = receive["rank"].ToInt();
			info.userName = receive["userName"].ToString();

		}
	}
}
