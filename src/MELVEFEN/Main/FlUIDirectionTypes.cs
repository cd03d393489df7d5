// Directions a scroll/slide UI part runs in.
namespace MELVEFEN.Main
{
	public enum FlUIDirectionTypes
	{
		LeftToRight,
		RightToLeft,
		TopToButtom,
		BottomToTop,
	}
}
