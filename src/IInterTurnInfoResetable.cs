// Something holding information gathered during one turn that is cleared between turns.
public interface IInterTurnInfoResetable
{
	void ResetInterTurnInfo();
}
