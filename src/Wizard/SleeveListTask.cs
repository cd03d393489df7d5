/*
 * Marks every sleeve the server lists as acquired in the master sleeve table, then sorts the
 * user's sleeve list.
 */
namespace Wizard
{
	public class SleeveListTask : BaseTask
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SleeveListTask() : base()
		{
			this.type = ApiType.Type.SleeveList;
		}

		/// <summary>
		/// スリーブ一覧APIで受け取る結果。
		/// </summary>
		protected override int Parse()
		{
			int resultCode = base.Parse();

			if( resultCode != ApiUtil.API_RESULT_CODE_OK )
			{
				return resultCode;
			}

			var sleeveIds = ResponseData[ "data" ];

			for ( int i = 0; i < sleeveIds.Count; i++ )
			{
				var id = sleeveIds[ i ][ "sleeve_id" ].ToInt();

				// Sleeve ids that are not in the master table are skipped without error.
				if ( Data.Master.SleeveIdDic.ContainsKey( id ) )
				{
					Data.Master.SleeveIdDic[ id ].Acquired();
				}
			}
			
			Data.Load.data.user_sleeve_list.Sort();

			return resultCode;
		}
	}
}
