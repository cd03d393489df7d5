/// <summary>
/// Starts the inherited deck-decision screen with SettingToggle_SimpleStage set to false.
/// </summary>
public class StageSelect : DeckDecisionUI {
	public override void Start () {
		SettingToggle_SimpleStage(false);
	}
}
