/*
 * Base for arena retire tasks with a factory keyed by mode; only 2Pick gives a RetireTask, and any
 * other mode returns null.
 */
using Wizard.Scripts.Network.Task.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena
{
    public abstract class ArenaRetireTaskBase : BaseTask
    {
        public abstract void SetParameter();
        
        public static ArenaRetireTaskBase GetTaskInstance(int mode)
        {
            ArenaRetireTaskBase task = null;

            switch (mode)
            {
                case (int)ArenaHelper.BattleMode._2Pick:
                {
                    task = new RetireTask();
                    break;
                }
            }

            return task;
        }
    }
}
