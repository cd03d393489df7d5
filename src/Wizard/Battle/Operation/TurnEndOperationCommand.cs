/*
 * Turn-end command: it passes the recorded turn owner to the operation manager and reports itself
 * finished at once, with no per-frame work.
 */
using LitJson;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Operation
{
    /// <summary>
    /// ターンエンドの操作命令
    /// </summary>
    public class TurnEndOperationCommand : IOperationCommand
    {
        /// <summary>
        /// ターンが現在自分のものかどうか
        /// </summary>
        private readonly bool m_currentTurnIsPlayer;

        public TurnEndOperationCommand(bool currentTurnIsPlayer)
        {
            m_currentTurnIsPlayer = currentTurnIsPlayer;
        }

        /// <summary>
        /// Always true, so the command is complete as soon as Operation has run and Update has
        /// nothing to advance.
        /// </summary>
        public bool IsEnd
        {
            get
            {
                return true;
            }
        }

        public void Operation(BattleMgrBase battleMgr)
        {
            battleMgr.OperateMgr.TurnEndOperation(m_currentTurnIsPlayer);
        }

        public void Update(float dt)
        {
        }
        
        public override string ToString()
        {
            return "Operation turn_end";
        }
    }
}
