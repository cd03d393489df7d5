/*
 * Prepares the request that opens a desktop purchase. The request body and the handling of the
 * response are delegated to the PCPlatform held in _platform. SetParameter asks it to build the
 * product id and price parameters, and Parse hands it the data object after a successful result
 * code.
 */
using Wizard;
using UnityEngine;
using LitJson;
using Cute;

namespace Cute
{
    public class PaymentPCStartTask : NetworkTask
    {
        protected PCPlatform _platform;

        protected CuteNetworkDefine.ApiType    _apiType = CuteNetworkDefine.ApiType.PaymentPCStart;

        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}",
                    CustomPreference.GetApplicationServerURL(),
                    CuteNetworkDefine.ApiUrlList[_apiType]
                );
                return url;
            }
        }

        public PaymentPCStartTask()
        {
            _platform = new PCStorePlatform();
        }

        public void SetParameter(string ProductId)
        {
            Params = _platform.SetParameter(ProductId);
        }

        /// <summary>
        /// Only result code 1 with a non-empty data object reaches the platform's Parse; other
        /// codes are returned unchanged.
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();
            if (resultCode != 1)
            {
                return resultCode;
            }

            if (ResponseData["data"].Count > 0)
            {
                _platform.Parse(ResponseData["data"]);
            }

            return resultCode;
        }

        public PCPlatform getPCPlatform()
        {
            return _platform;
        }

    }

    public abstract class PCPlatform
    {
        public abstract void Parse(JsonData response);
        public abstract PaymentPCStartParams SetParameter(string productId);
    }
    public class PaymentPCStartParams : PostParams
    {
        public string product_id = string.Empty;
        public string price = string.Empty;
    }
}
