/*
 * Holds a single viewer_id string field that starts out empty.
 */
namespace Cute
{
	public class PostParams
	{
		public string viewer_id = string.Empty;
	}
}
