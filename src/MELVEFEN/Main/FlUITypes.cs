// The kinds of UI part the Fl framework builds on a motion.
namespace MELVEFEN.Main
{
	public enum FlUITypes
	{
		Button,
		CheckButton,
		CheckButtonList,
		ImageNumber,
		ProgressBar,
		ScrollBar,
		ScrollList,
		SlideBar,
		TextScroll,
	}
}
