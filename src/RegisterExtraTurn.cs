// Extra turns gained by a skill.
public class RegisterExtraTurn : RegisterActionBase
{
	public readonly int extraTurnNum;

	public RegisterExtraTurn(int extraTurnNum)
	{
		this.extraTurnNum = extraTurnNum;
	}
}
