// An enhancement trigger: a card's spell boost grew, or the leader entered/left half life (revenge).
public class RegisterEnhanceTrigger : RegisterActionBase
{
	public int spellBoostCount { get; private set; }
	public int spellBoostIndex { get; private set; }
	public bool revengeFlag { get; private set; }
	public int revenge { get; private set; }
	public bool isSelf { get; private set; }

	public void SettingSpellBoost(int count, int cardIndex, bool isPlayer)
	{
		spellBoostCount = count;
		spellBoostIndex = cardIndex;
		isSelf = isPlayer;
	}

	// 1 when the leader came into half life, 0 when it left it.
	public void SettingRevenge(int value, bool isPlayer)
	{
		revengeFlag = true;
		revenge = value;
		isSelf = isPlayer;
	}
}
