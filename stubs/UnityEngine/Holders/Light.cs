// Stand-in for UnityEngine.Light: holds its colour and intensity; lights nothing.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}
}
