/*
 * Label indexes of the input dialog part (UIManager.CreateInputDialogClose: DialogBase.InputAreaObjs.labels):
 * the typed text, its placeholder, the caption above the box and the note under it.
 */
public static class InputDialog
{
	public enum LABELS
	{
		INPUT = 0,
		PLACEHOLDER = 1,
		EMBLEM_NAME = 2,
		EMBLEM_INFO = 3,
	}
}
