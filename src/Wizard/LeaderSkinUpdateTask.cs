/*
 * Sets which hero skin a class uses. The request sends the class id and skin id, and on success
 * the class's current character becomes the character that skin belongs to.
 */
using System;

namespace Wizard
{
	/// <summary>
	/// 主人公スキン更新 API
	/// </summary>
	public class LeaderSkinUpdateTask : BaseTask
	{
		LeaderSkinUpdateTaskParam _param;

		public LeaderSkinUpdateTask() : base()
		{
			type = ApiType.Type.LeaderSkinUpdate;
			_param = null;
		}

		/// <summary>
		/// パラメータ設定
		/// </summary>
		public void SetParameter( int class_id, int leader_skin_id )
		{
			_param = 
				new LeaderSkinUpdateTaskParam
				{
					class_id = class_id,
					leader_skin_id = leader_skin_id
				};

			Params = _param;
		}

		/// <summary>
		/// Parse reads _param, which the constructor leaves null. SetParameter must therefore be
		/// called on this instance before the request is sent.
		/// </summary>
		protected override int Parse()
		{
			int resultCode = base.Parse();

			if ( resultCode != ApiUtil.API_RESULT_CODE_OK )
			{
				return resultCode;
			}

			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			ClassCharacterMasterData skin = dataMgr.GetCharaPrmBySkinId( _param.leader_skin_id );
			dataMgr.GetAllClassPrm( _param.class_id ).SetClassCharaId( skin.chara_id );
			
			return resultCode;
		}

		public class LeaderSkinUpdateTaskParam : BaseParam
		{
			public int class_id;
			public int leader_skin_id;
		}
	}
}
