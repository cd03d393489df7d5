/*
 * Asks the server for the game account linked to a social account id and type, and also sends this
 * device's id. For result code 1, Parse first puts placeholders into the static ChainedPlayData
 * and the NowUserName/NowUserRank properties. It then overwrites each one that the response
 * supplies. These values are static, so other code reads them after the task finishes, and the
 * latest successful parse from any instance wins.
 */
using LitJson;

using System.Security.Cryptography;

using Cute;
using static Wizard.Data.Load;

namespace Cute
{
    //入力された、ソーシャル情報が存在したら、そのシャードを取得する
    public class GetGameDataBySocialAccountTask : NetworkTask
    {
        /// <summary>
        /// Readonly, so it is one object for the whole app run. Parse changes its properties in
        /// place and never replaces it, so references held elsewhere stay current.
        /// </summary>
        public static readonly ChainPlayData ChainedPlayData = new ChainPlayData();

        /// <summary>
        /// Set only by Parse, so it stays null until the first successful lookup.
        /// </summary>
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

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.GetGameDataBySocialAccount;

        ///<summary>コンストラクタ</summary>
        public GetGameDataBySocialAccountTask() { }

        ///<summary>
        /// パラメータを設定する
        ///</summary>
        public void SetParameter(string socialAccountId, string socialAccountType)
        {
            // socialAccountId and socialAccountType are sent unchanged as strings.
            SocialAccountParams postParams = new SocialAccountParams();

            postParams.social_account_id = socialAccountId;
            postParams.social_account_type = socialAccountType;

            //デバイスIDを取得する
            postParams.device_id = Toolbox.DeviceManager.GetDeviceUniqueIdentifier();

            //パラメータを生成する
            this.Params = postParams;
        }

        /// <summary>
        /// パース
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();

            // A result other than 1 returns before the reset below, so the previous lookup's
            // values stay visible.
            if (resultCode != 1)
            {
                return resultCode;
            }

            // Placeholders are written before reading, so a field the response lacks never keeps a
            // value from an earlier lookup: an empty viewer id and " - " for names and ranks.
            ChainedPlayData.ChainedViewerId = string.Empty;
            ChainedPlayData.UserName = " - ";
            ChainedPlayData.UserRank = " - ";
            NowUserName = " - ";
            NowUserRank = " - ";

            // An empty data object leaves every placeholder in place.
            if (ResponseData["data"].Count > 0)
            {
                // The key must exist, be non-null and be non-empty; otherwise the placeholder
                // stays.
                if (ResponseData["data"].Keys.Contains("chained_viewer_id")
                     && ResponseData["data"]["chained_viewer_id"] != null
                     && ResponseData["data"]["chained_viewer_id"].ToString() != string.Empty)
                {
                    ChainedPlayData.ChainedViewerId = ResponseData["data"]["chained_viewer_id"].ToString();
                }

                if (ResponseData["data"].Keys.Contains("name")
                     && ResponseData["data"]["name"] != null
                     && ResponseData["data"]["name"].ToString() != string.Empty)
                {
                    ChainedPlayData.UserName = ResponseData["data"]["name"].ToString();
                }

                if (ResponseData["data"].Keys.Contains("rank")
                     && ResponseData["data"]["rank"] != null
                     && ResponseData["data"]["rank"].ToString() != string.Empty)
                {
                    ChainedPlayData.UserRank = ResponseData["data"]["rank"].ToString();
                }


                // now_name and now_rank are read without the key and null checks used for name and
                // rank above.
                NowUserName = ResponseData["data"]["now_name"].ToString();
                NowUserRank = ResponseData["data"]["now_rank"].ToString();
            }

            return resultCode;
        }

        /// <summary>
        /// Request body, with all three values defaulting to empty.
        /// </summary>
        private class SocialAccountParams : PostParams
        {
            public string social_account_id = string.Empty;
            public string social_account_type = string.Empty;
            public string device_id = string.Empty;
        }

        /// <summary>
        /// 連携先データ
        /// </summary>
        public class ChainPlayData
        {
            /// <summary>
            /// ChainedViewerID
            /// </summary>
            public string ChainedViewerId { get; set; }
            /// <summary>
            /// 連携先プレイヤーの名前
            /// </summary>
            public string UserName { get; set; }
            /// <summary>
            /// 連携先プレイヤーのランク
            /// </summary>
            public string UserRank { get; set; }
        }
    }
}
