// The scene table, part: what the title steps open after the tap (prologue, recovery) beyond the dialogs and loading.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterTitle()
		{
		}
	}
}
