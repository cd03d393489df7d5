/*
 * Sends a tournament entry request with a tournament id and password. On success, it takes the
 * viewer id and short udid from the response headers as the current session identity.
 */
using System;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// トーナメント参加APIのタスク
	/// </summary>
	public class TournamentSignupTask : BaseTask
	{
		private TournamentSignupParam _param = default( TournamentSignupParam );

		public TournamentSignupTask() : base()
		{
			type = ApiType.Type.TournamentSignup;
		}

		/// <summary>
		/// パラメータ設定
		/// </summary>
		/// <param name="tournament_id"> 参加するトーナメントID </param>
		/// <param name="password"> 検証用パスワード </param>
		public void SetParameter( string tournament_id, string password )
		{
			this._param = new TournamentSignupParam
			{
				tournament_id = tournament_id,
				password = password
			};

			Params = this._param;
		}

		/// <summary>
		/// 受信結果解析
		/// </summary>
		protected override int Parse()
		{
			// Reads the result code from data_headers directly instead of through base.Parse.
			var e = ResponseData[ "data_headers" ];
			int resultCode = e[ "result_code" ].ToInt();
			if( resultCode != ApiUtil.API_RESULT_CODE_OK )
			{
				return resultCode;
			}

			int viewerId = e[ "viewer_id" ].ToInt();
			int shortUdid = e[ "short_udid" ].ToInt();
			string udid = e[ "udid" ].ToString();
			// When the returned udid differs from the stored one, only an error is logged and the
			// certification values stay unchanged. Otherwise they are replaced and the session id
			// is cleared.
			if ( Cute.Certification.Udid != udid )
			{
				Debug.LogError( "udid一致しません。不正のアクセスです。" );
			}
			else
			{
				Cute.Certification.ViewerId = viewerId;
				Cute.Certification.ShortUdid = shortUdid;
				Cute.Certification.SessionId = string.Empty;
			}

			return resultCode;
		}

		public class TournamentSignupParam : BaseParam
		{
			public string tournament_id;
			public string password;
		}
	}
}
