/*
 * Sends a purchase log entry to the server. SetParameter packs a key and message into the post
 * body, and Parse only returns the base result code, so the client keeps nothing from the
 * response.
 */
using Wizard;
using UnityEngine;
using LitJson;
using Cute;
using Wizard.Log;

namespace Cute
{
    public class PaymentSendLogTask : NetworkTask
    { 
        private CuteNetworkDefine.ApiType    apiType   = CuteNetworkDefine.ApiType.PaymentSendLog;
        
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}",
                    CustomPreference.GetApplicationServerURL(),
                    CuteNetworkDefine.ApiUrlList[apiType]
                );
                return url;
            }
        }

        public void SetParameter(string logKey, string logMessage)
        {
            PaymentSendLogParams postParams = new PaymentSendLogParams();
            postParams.log_key = logKey;
            postParams.log_message = logMessage;
            Params = postParams;
        }

        /// <summary>
        /// Both branches return the same code; no response data is read on success or on failure.
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();
            if (resultCode != 1)
            {
                return resultCode;
            }
            return resultCode;
        }

    }

    public class PaymentSendLogParams : PostParams
    {
        public string log_key = string.Empty;
        public string log_message = string.Empty;
    }
}
