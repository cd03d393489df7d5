/*
 * Asks the server about empty deck slots and stores the number it returns. SetParameter sends no
 * values.
 */
using UnityEngine;
using LitJson;
using Wizard;

namespace Wizard
{
    public class EmptyDeckInfoTask : BaseTask
    {
        public class EmptyDeckInfoTaskParam : BaseParam
        {

        }

        public EmptyDeckInfoTask() : base()
        {
			this.type = ApiType.Type.EmptyDeckInfo;
        }

        public void SetParameter()
        {
			EmptyDeckInfoTaskParam Param = new EmptyDeckInfoTaskParam();
			this.Params = Param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}
			// The value of empty_deck_num is stored in EmptyDeckID, which other code reads through
			// Data.EmptyDeckInfo.
			Data.EmptyDeckInfo.EmptyDeckID = this.ResponseData["data"]["empty_deck_num"].ToInt();
			return ret;

        }
    }
}
