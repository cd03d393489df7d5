/*
 * The class selection view (ViewScene.ClassSelectionPage). Its openers set m_Mode first: the class picked here
 * starts a story (StorySelect), a practice battle (PracticeSelect) or a new deck (DeckEdit).
 */
public class ClassSelectionPage : UIBase
{
	public enum eMode
	{
		StorySelect,
		PracticeSelect,
		DeckEdit,
	}

	// Kept between openings: the view reads the mode its opener set.
	public static eMode m_Mode = eMode.StorySelect;
}
