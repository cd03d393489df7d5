// How cleverly the enemy AI plays; DataMgr picks it from the AI level.
namespace Wizard
{
	public enum AI_LOGIC_LV
	{
		WEAK,
		MIDDLE,
		STRONG,
	}
}
