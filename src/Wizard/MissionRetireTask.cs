/*
 * Sends a mission retire request that carries one mission id. When the reply's parse result is 1,
 * it replaces the shared mission info with a detail built from the reply's data node.
 */
using System;
using LitJson;

namespace Wizard
{
    /// <summary>
    /// ミッションリタイア
    /// </summary>
    public class MissionRetireTask : BaseTask
    {
        #region Constructor

        public MissionRetireTask()
        {
            type = ApiType.Type.MissionRetire;
        }

        #endregion

        #region Method

        /**********************************************************

        パラメータセット

        **********************************************************/
        public void SetParameter(int id)
        {
            MissionRetireTaskParam param = new MissionRetireTaskParam();
            param.id = id;
            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }
            
            // This line runs only when the base parse returned 1. Any other code skips it, so the
            // earlier mission info stays in place.
            Data.MissionInfo.data = new MissionInfoDetail( ResponseData["data"]);

            return ret;
        }

        #endregion

        public class MissionRetireTaskParam : BaseParam
        {
            public int id;
        }
    }
}
