// The start: the Player boots the program to the Title view; the rules the boot chain rests on.
using System;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test boots the Player itself; the constructor and Dispose clear the debug boot scene,
	/// and Dispose also shuts the Player down, so no test starts on another's boot.
	/// </summary>
	public class BootTests : IDisposable
	{
		const string TitleView = "_Game/UIRoot/CameraUI/Title";

		public BootTests() { Cute.BootApp.BootScene = null; }

		public void Dispose() { Cute.BootApp.BootScene = null; Player.Game.Shutdown(); }

		/// <summary>
		/// Polls frames until an object exists at the path; false once the seconds, 60 by default,
		/// run out.
		/// </summary>
		static bool Reach(string path, float seconds = 60f) { return Runtime.RunUntil(() => Player.Game.Find(path) != null, seconds); }

		[Fact]
		public void BootsToTheTitleView()
		{
			Player.Game.Boot();
			Assert.True(Reach(TitleView));
			Assert.Contains("Title", Player.Game.Tree());
		}

		[Fact]
		public void SceneChangesKeepTheManagers()
		{
			Player.Game.Boot();
			// The manager is taken once it exists and compared by reference after the title loads,
			// so a replaced one fails.
			Assert.True(Runtime.RunUntil(() => Cute.Toolbox.NetworkManager != null, 10f));
			Cute.NetworkManager network = Cute.Toolbox.NetworkManager;
			Assert.True(Reach(TitleView));
			Assert.Same(network, Cute.Toolbox.NetworkManager);
			Assert.NotNull(GameObject.Find("_System"));
			Assert.Null(GameObject.Find("SplashController"));
		}

		[Fact]
		public void SoftResetLoadsBootAgainAndReachesTheTitle()
		{
			Player.Game.Boot();
			Assert.True(Reach(TitleView));
			Wizard.SoftwareReset.exec();
			// The boot system's absence shows the reset tore the old boot down before the title is
			// reached again.
			Assert.True(Runtime.RunUntil(() => Cute.Toolbox.BootSystem == null, 10f));
			Assert.True(Reach(TitleView));
		}

		[Fact]
		public void DebugBootSceneReplacesTheSplash()
		{
			// Set before Boot, so the boot starts at Title and no splash object is found.
			Cute.BootApp.BootScene = "Title";
			Player.Game.Boot();
			Assert.True(Reach(TitleView, 30f));
			Assert.Null(Player.Game.Find("_Game/UIRoot/CameraUI/Splash"));
		}
	}
}
