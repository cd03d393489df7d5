/*
 * Sends a country code set request. SetParameter wraps the string in a CountryCodeSetTaskParam and
 * stores it as Params. Parse only forwards the base result code and changes no local data, whether
 * or not that code is 1.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class CountryCodeSetTask : BaseTask
    {
        public CountryCodeSetTask()
        {
            this.type = ApiType.Type.CountryCodeSet;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(string country_code)
        {
            CountryCodeSetTask.CountryCodeSetTaskParam param = new CountryCodeSetTask.CountryCodeSetTaskParam();
            // The string is stored exactly as given, and null or empty values are not checked
            // here.
            param.country_code = country_code;
            this.Params = param;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            return code;
        }

        public class CountryCodeSetTaskParam : BaseParam
        {
            public string country_code;
        }
    }
}
