/*
 * A battle command that acts on a battle manager, advances by frame time and reports completion.
 */
namespace Wizard.Battle.Operation
{
    public interface IOperationCommand
    {
        bool IsEnd { get; }

        void Operation(BattleMgrBase battleMgr);

        void Update(float dt);
    }
}
