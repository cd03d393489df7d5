/*
 * Looks up the game account behind a transition code. The constructor replaces the static
 * ChainedPlayDatas with a new object, and SetParameter sends the code. For result code 1, Parse
 * resets the viewer id, transition code, name and rank to placeholders, then overwrites each one
 * the response supplies with a present, non-null, non-empty value. NowUserName and NowUserRank are
 * copied from now_name and now_rank. All results are static, so the latest parse from any instance
 * is what callers see.
 */
using LitJson;

using System.Security.Cryptography;

using Cute;
using static Wizard.Data.Load;

namespace Cute
{
    //引き継ぎコードから、chained_viewer_idを取得するタスク
    public class GetGameDataByTransitionCode : NetworkTask
    {
        /// <summary>
        /// Replaced on every construction, so a reference taken before a new task was built does
        /// not see later parses. It is null until the first instance is created.
        /// </summary>
        public static ChainedPlayData ChainedPlayDatas
        {
            get;
            private set;
        }

        public static string NowUserName
        {
            get;
            private set;
        }

        public static string NowUserRank
        {
            get;
            private set;
        }

        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
                return url;
            }
        }

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.GetGameDataByTransitionCode;

        ///<summary>コンストラクタ</summary>
        public GetGameDataByTransitionCode()
        {
            // Building a task discards the previous task's result, even before any request is
            // sent.
            ChainedPlayDatas = new ChainedPlayData();
        }

        ///<summary>
        /// パラメータを設定する
        ///</summary>
        public void SetParameter(string transition_code)
        {
            // The code is passed through unchanged in the shared TransitionCodeParams body.
            TransitionCodeParams postParams = new TransitionCodeParams();
            postParams.transition_code = transition_code;
            this.Params = postParams;
        }

        /// <summary>
        /// パース
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();
            // A result other than 1 returns before the reset, leaving the fresh object's
            // properties at null.
            if (resultCode != 1)
            {
                return resultCode;
            }

            // The viewer id and transition code fall back to empty strings, and the names and
            // ranks fall back to " - ".
            ChainedPlayDatas.ChainedViewerId = string.Empty;
            ChainedPlayDatas.TransitionCode = string.Empty;
            ChainedPlayDatas.UserName = " - ";
            ChainedPlayDatas.UserRank = " - ";
            NowUserName = " - ";
            NowUserRank = " - ";

            // An empty data object leaves the placeholders and skips now_name and now_rank.
            if (ResponseData["data"].Count > 0)
            {
                if (ResponseData["data"].Keys.Contains("chained_viewer_id")
                    && ResponseData["data"]["chained_viewer_id"] != null
                    && ResponseData["data"]["chained_viewer_id"].ToString() != string.Empty)
                {
                    ChainedPlayDatas.ChainedViewerId = ResponseData["data"]["chained_viewer_id"].ToString();
                }

                // The server's transition_code is stored only when it is present, non-null and
                // non-empty.
                if (ResponseData["data"].Keys.Contains("transition_code")
                     && ResponseData["data"]["transition_code"] != null
                     && ResponseData["data"]["transition_code"].ToString() != string.Empty)
                {
                    ChainedPlayDatas.TransitionCode = ResponseData["data"]["transition_code"].ToString();
                }

                if (ResponseData["data"].Keys.Contains("name")
                     && ResponseData["data"]["name"] != null
                     && ResponseData["data"]["name"].ToString() != string.Empty)
                {
                    ChainedPlayDatas.UserName = ResponseData["data"]["name"].ToString();
                }

                if (ResponseData["data"].Keys.Contains("rank")
                     && ResponseData["data"]["rank"] != null
                     && ResponseData["data"]["rank"].ToString() != string.Empty)
                {
                    ChainedPlayDatas.UserRank = ResponseData["data"]["rank"].ToString();
                }

                // Unlike the checked fields above, these two are read directly.
                NowUserName = ResponseData["data"]["now_name"].ToString();
                NowUserRank = ResponseData["data"]["now_rank"].ToString();
            }
            return resultCode;
        }

        public class ChainedPlayData
        {
            public string ChainedViewerId { get; set; }

            public string TransitionCode { get; set; }

            public string UserName { get; set; }

            public string UserRank { get; set; }
        }

    }
}
