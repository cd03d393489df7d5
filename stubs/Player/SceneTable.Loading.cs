// The scene table, part: the loading, fade and touch-block templates that UIManager shows between views.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterLoading()
		{
			Template("UIManager", "LoadingInDownLoad", O("LoadingInDownLoad", "LoadingBase"));
			Template("UIManager", "lodingInScene", O("LoadingInScene", "LoadingInScene"));
			Template("UIManager", "lodingInSceneCenter", O("LoadingInSceneCenter", "LoadingInScene"));
			Template("UIManager", "lodingInSceneMatching", O("LoadingInSceneMatching", "LoadingInScene"));
			Template("UIManager", "lodingInSceneBattle", O("LoadingInSceneBattle", "LoadingInScene"));
			Template("UIManager", "notNetwork", O("NotNetwork", "LoadingInScene"));
			Template("UIManager", "NotTouchOriginal", O("NotTouch"));
			Template("UIManager", "feadOriginal", O("Fade", "FadeManager").With(O("feadSprite", "UISprite", "UnityEngine.BoxCollider")));
			Template("UIManager", "FirstTipsPrefab", O("FirstTips"));
		}
	}
}
