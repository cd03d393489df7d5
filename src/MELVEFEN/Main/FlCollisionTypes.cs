// Shapes of an Fl object's hit area.
namespace MELVEFEN.Main
{
	public enum FlCollisionTypes
	{
		Square,
		Circle,
		Square2D,
		Circle2D,
	}
}
