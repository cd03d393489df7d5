/*
 * Marks a framework manager component that registers itself in Toolbox.
 */
namespace Cute
{
	public interface IManager
	{
	}
}
