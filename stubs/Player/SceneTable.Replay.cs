// The scene table, part: a replay's controls (NetworkReplayBattleMgr): the pause/play and forward buttons on the UI camera,
// and the skip button under the turn-end button; each button's first child is its sprite.
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterReplay()
		{
			Runtime.RegisterPrefab("Prefab/UI/Replay/BtnStopReplay", O("BtnStopReplay", "UIButton", "UnityEngine.BoxCollider", "UIAnchor").With(O("Sprite", "UISprite")));
			Runtime.RegisterPrefab("Prefab/UI/Replay/BtnReplayForward", O("BtnReplayForward", "UIButton", "UnityEngine.BoxCollider", "UIAnchor").With(O("Sprite", "UISprite")));
			Runtime.RegisterPrefab("Prefab/UI/Replay/BtnSkipReplay", O("BtnSkipReplay", "UIButton", "UnityEngine.BoxCollider").With(O("Sprite", "UISprite")));
		}
	}
}
