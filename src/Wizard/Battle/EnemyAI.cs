// The newer battle code's name for the computer opponent (Wizard.Battle.EnemyAI); the AI itself is Wizard.EnemyAI.
namespace Wizard.Battle
{
	public class EnemyAI : Wizard.EnemyAI
	{
	}
}
