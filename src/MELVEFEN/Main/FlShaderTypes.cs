// Shader kinds an Fl mesh material can use.
namespace MELVEFEN.Main
{
	public enum FlShaderTypes
	{
		Normal,
		Add,
		Multiply,
		Grayscale,
	}
}
