// The scene table, part: the home page: UIManager's home, footer and top-bar templates and the UI/MyPage prefabs.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterHome()
		{
			Template("UIManager", "myPageOriginal", O("MyPage", "MyPageUINew", "MyPageCardMoveNew"));
			Template("UIManager", "prefabFooter", O("Footer", "Footer"));
			Template("UIManager", "OriginalTopBar", O("TopBar", "NguiObjs"));
			Runtime.RegisterPrefab("UI/MyPage", O("MyPage", "MyPageUINew", "MyPageCardMoveNew"));
			Runtime.RegisterPrefab("UI/MyPageSub_OBT", O("MyPageSub_OBT", "MyPageUI"));
		}
	}
}
