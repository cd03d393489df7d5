// Outcome of a battle as the finishing effect shows it; CONSISTENCY is a battle stopped by a state mismatch.
public enum BATTLE_RESULT_TYPE
{
	WIN,
	LOSE,
	CONSISTENCY,
}
