// A side's status panel in battle (deck and graveyard counts, play points, evolution points); the player and enemy panels implement it.
public interface IStatusPanelControl
{
	void ShowStatus();
	void ShowPpEp(bool isFirstTurn);
	void SetDeck(int num);
	void SetGrave(int num);
	void SetPp(int num, int max);
	void PlayIncreaseMaxPpAnimation(int oldMaxPp, int newMaxPp);
	void SetEp(int evo, int cnt);
}
