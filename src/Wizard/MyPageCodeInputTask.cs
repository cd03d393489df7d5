/*
 * Sends a serial code the player entered and returns only the result code. No reply data is
 * stored.
 */
using System;
using UnityEngine;

namespace Wizard
{
    public class MyPageCodeInputTask : BaseTask
    {
        public class MyPageCodeInputTaskParam : BaseParam
        {
			public string serial_code;
        }

        public MyPageCodeInputTask() : base()
        {
			this.type = ApiType.Type.MyPageCodeInput;
        }

        public void SetParameter(string inCode)
        {
			MyPageCodeInputTaskParam param = new MyPageCodeInputTaskParam();
			param.serial_code = inCode;
			this.Params = param;
        }

        /// <summary>
        /// Whether the code was accepted is known only from the returned result code.
        /// </summary>
        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			return ret;
        }
    }
}
