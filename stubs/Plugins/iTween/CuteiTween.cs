// Stand-in for the Cute.iTween name that one file aliases (`using iTween = Cute.iTween;`): the same iTween under that name.
namespace Cute
{
	public class iTween : global::iTween { }
}
