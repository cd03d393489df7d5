/*
 * Builds and parses the startup check that sends app and device information to the server. The
 * constructor clears BootNetwork's done flag and gives the shared static account list a fresh
 * empty list. SetParameter then fills the request body. Parse runs on the response and, for result
 * code 1, rebuilds both static fields from transition_account_data. Other code reads those static
 * fields afterwards, so the most recent successful parse from any instance decides their values.
 */
using LitJson;

using System.Security.Cryptography;
using System.Collections.Generic;

using UnityEngine;

using Cute;
//using Cute.Social;
using static Wizard.Data.Load;

namespace Cute
{
    /// <summary>
    /// 【 API群 】起動〜スタートボタン押下までに利用するもの
    /// GameStartCheck	ゲーム起動前のアプリ及び端末情報チェック
    /// </summary>
    public class GameStartCheckTask : NetworkTask
    {
        /// <summary>
        /// True only when the response has an empty transition_account_data and now_tutorial_step
        /// is 100. Every successful Parse resets it to false first.
        /// </summary>
        public static bool IsSocialAccountDataTransNotSetAndTutorialClear = false;
        /// <summary>
        /// Static and shared by all instances. Each constructor replaces it with a new list, so a
        /// reference taken earlier still points to the old list.
        /// </summary>
        public static List<CuteNetworkDefine.ACCOUNT_TYPE> IsSocialAccountDataTransSet;

        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
                return url;
            }
        }

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.GameStartCheck;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameStartCheckTask()
        {
            // BootNetwork may be null, so the done flag is reset only when it exists.
            if (Toolbox.BootNetwork != null)
            {
                Toolbox.BootNetwork.IsDoneGameStartCheck = false;
            }

            IsSocialAccountDataTransSet = new List<CuteNetworkDefine.ACCOUNT_TYPE>();
        }

        /// <summary>
        /// パラメータを設定する
        /// </summary>
        public void SetParameter()
        {
            CheckParams postParams = new CheckParams();

            // campaign_data and app_type keep their defaults (empty string and 0) unless the URL
            // scheme supplied a nonzero AppType.
            if (URLScheme.AppType != 0)
            {
                postParams.campaign_data = URLScheme.CampaignData;
                postParams.app_type = URLScheme.AppType;
            }

            postParams.campaign_sign = Toolbox.DeviceManager.getSignature();
            Debug.Log("campaign_sign=====" + postParams.campaign_sign);
            // Unity's integer Random.Range excludes its max, so salt is 0..99999 and campaign_user
            // is 0..199999. Its parity carries the root check: salt 500 gives 1001 on a rooted
            // device and 1000 otherwise.
            int salt = UnityEngine.Random.Range(0, 100000);
            if (Toolbox.DeviceManager.isRootUser())
            {
                postParams.campaign_user = 2 * salt + 1;
            }
            else
            {
                postParams.campaign_user = 2 * salt;
            }
            Debug.Log("campaign_user=====" + postParams.campaign_user);

            Params = postParams;
        }

        /// <summary>
        /// パース
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();
            //リトライ前に、リストを初期化しておく
            if (resultCode == 1)
            {
                // Without this reset, a second successful parse would append duplicate account
                // types to the list.
                IsSocialAccountDataTransNotSetAndTutorialClear = false;
                IsSocialAccountDataTransSet.Clear();
                // When the key is missing, both statics keep their reset values (false and empty).
                if (ResponseData["data"].Keys.Contains("transition_account_data"))
                {
                    var transitionAccountData = ResponseData["data"]["transition_account_data"];
                    for (int i = 0; i < transitionAccountData.Count; i++)
                    {
                        // Type codes 1, 2 and 3 map to GOOGLE, IOS and FACEBOOK. Any other code is
                        // skipped, so the list can be shorter than the array.
                        if (transitionAccountData[i]["social_account_type"].ToInt() == 1)
                        {
                            IsSocialAccountDataTransSet.Add(CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE);
                        }
                        else if (transitionAccountData[i]["social_account_type"].ToInt() == 2)
                        {
                            IsSocialAccountDataTransSet.Add(CuteNetworkDefine.ACCOUNT_TYPE.IOS);
                        }
                        else if (transitionAccountData[i]["social_account_type"].ToInt() == 3)
                        {
                            IsSocialAccountDataTransSet.Add(CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK);
                        }
                    }
                    // now_tutorial_step matters only when the array is empty. Zero entries with
                    // step 100 sets the flag; one entry, or step 99, leaves it false.
                    if (transitionAccountData.Count == 0 && ResponseData["data"]["now_tutorial_step"].ToInt() == 100)
                    {
                        IsSocialAccountDataTransNotSetAndTutorialClear = true;
                    }
                }
            }
            return resultCode;
        }

        /// <summary>
        /// Request body; campaign_data and campaign_sign default to empty and the two ints default
        /// to 0.
        /// </summary>
        private class CheckParams : PostParams
        {
            public string campaign_data = string.Empty;
            public int app_type;
            public string campaign_sign = string.Empty;
            public int campaign_user;
        }
    }
}
