/*
 * Base for arena top tasks with a factory keyed by mode; only 2Pick gives a TopTask, and any other
 * mode returns null.
 */
using Wizard.Scripts.Network.Task.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena
{
    public abstract class ArenaTopTaskBase : BaseTask
    {
        public abstract void SetParameter();

        public static ArenaTopTaskBase GetTaskInstance(int mode)
        {
            ArenaTopTaskBase task = null;

            switch (mode)
            {
                case (int)(ArenaHelper.BattleMode._2Pick):
                {
                    task = new TopTask();
                    break;
                }
            }

            return task;
        }
    }
}
