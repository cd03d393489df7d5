/*
 * Fetches the ids of the hero skins the user owns and marks each matching character entry as
 * acquired.
 */
namespace Wizard
{
	/// <summary>
	/// 主人公スキン一覧 API
	/// </summary>
	public class LeaderSkinInfoTask : BaseTask
	{
		public LeaderSkinInfoTask()
		{
			type = ApiType.Type.LeaderSkinInfo;
		}

		/// <summary>
		/// The request carries no fields, so it uses an empty BaseParam.
		/// </summary>
		public void SetParameter()
		{
			Params = new BaseParam();
		}

		protected override int Parse()
		{
			int resultCode = base.Parse();

			if ( resultCode != ApiUtil.API_RESULT_CODE_OK )
			{
				return resultCode;
			}

			var skins = ResponseData[ "data" ][ "user_leader_skin_ids" ];

			for ( int i = 0; i < skins.Count; i++ )
			{
				var id = skins[ i ].ToInt();
				var leader = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmBySkinId( id );

                // Skin ids with no matching character entry are skipped.
                if ( leader != null )
				{
					leader.Acquired();
				}
			}

			return resultCode;
		}
	}
}
