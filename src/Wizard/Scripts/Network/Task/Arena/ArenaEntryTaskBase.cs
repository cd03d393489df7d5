/*
 * Base for arena entry tasks. Parse lets the common task parse first and stops on any code other
 * than 1. It then refreshes the user's crystal count from data.user_crystal_count before handing
 * the same data node to the subclass's SetResponseParams. GetTaskInstance maps a battle mode to
 * its concrete task.
 */
using LitJson;
using Wizard.Scripts.Network.Task.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena
{
    public abstract class ArenaEntryTaskBase : BaseTask
    {
        public abstract void SetParameter(int consumeItemType);

        /// <summary>
        /// 呼び出し側のデータセット
        /// </summary>
        /// <param name="data"></param>
        protected abstract void SetResponseParams(JsonData data);

        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            // ユーザーのクリスタル数を更新する
            Wizard.Data.Load.data.user_crystal_count.SetUserCrystalCount(ResponseData["data"]["user_crystal_count"]);
            
            SetResponseParams(ResponseData["data"]);

            return retcode;
        }

        /// <summary>
        /// Only the 2Pick mode yields a task; any other mode returns null, so callers must check
        /// the result before calling SetParameter.
        /// </summary>
        public static ArenaEntryTaskBase GetTaskInstance(int mode)
        {
            ArenaEntryTaskBase task = null;

            switch (mode)
            {
                case (int)ArenaHelper.BattleMode._2Pick:
                {
                    task = new EntryTask();
                    break;
                }
            }

            return task;
        }
    }
}
