// The scene table, part: what the title steps open after the tap (prologue, recovery) beyond the dialogs and loading.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterTitle()
		{
			// A new user's first view (tutorial step 1): every field is a component the table fills; BgArea is tapped on.
			Runtime.RegisterPrefab("UI/Prologue", O("Prologue", "Wizard.Prologue").With(O("BgArea", "UIButton", "UnityEngine.BoxCollider")));
		}
	}
}
