// The platform parts from the Player's boot: movies for their clip's length, looping music, video hosting, the debug
// menu, the screen and quality objects, analytics.
using System;
using System.IO;
using System.Linq;
using Cute;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tests the Player's platform pieces one by one, each driving the game through simulated time
	/// and checking the resulting objects and states.
	/// </summary>
	public class PlatformTests : GameTest
	{
		[Fact]
		public void VideoHostingOnThisDesktopPlatformIsNotSupportedAndSaysSo()
		{
			Home.Open();
			Home.Press("Close");
			// The null video hosting implementation checked at the end is what this Windows player
			// platform ends up with, so the test first pins the platform.
			Assert.Equal(RuntimePlatform.WindowsPlayer, Application.platform);
			// The home page's other menu hides its video hosting button; the newer menu's handler for it is what remains.
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			Assert.True(Reach(Home.Page + "/MenuSetting/Setting"));
			// The handler is called directly on the newer menu's component, because the other
			// menu's button is hidden.
			Player.Game.Find(Home.Page + "/MenuSetting").GetComponent<Wizard.MyPageOtherButtons>().OnBtnVideoHosting();
			// Passes once the dialog's detail text equals the localized system text for that key,
			// within 10 seconds.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/DetailMsg") != null && Home.Text(Home.Dialog + "/DetailMsg") == Wizard.Data.SystemText.Get("VideoHosting_0068"), 10f));
			Assert.IsType<VideoHostingImplNull>(Player.Game.Find("_Game/VideoHosting").GetComponent<VideoHostingImplBase>());
		}

		[Fact]
		public void TitleMusicLoopsAndAButtonSoundEnds()
		{
			Player.Game.Boot();
			Assert.True(Reach("_Game/UIRoot/CameraUI/Title"));
			// Single fails unless exactly one BGM source is not stopped, so this also checks that
			// only the title music is playing.
			CriAtomSource bgm = Player.Game.Find("_System/_bgmParent").GetComponentsInChildren<CriAtomSource>().Single(s => s.status != CriAtomSource.Status.Stop);
			Assert.Equal("bgm_ttl_main", bgm.cueName);
			// Five seconds of simulated time later the same source must still be Playing, which is
			// what the test takes as looping.
			Runtime.Run(5f);
			Assert.Equal(CriAtomSource.Status.Playing, bgm.status);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			// Taken right after PlaySe: exactly one SE source must be playing, and 1.5 seconds
			// later it must have reached PlayEnd.
			CriAtomSource se = Player.Game.Find("_System/_seParent").GetComponentsInChildren<CriAtomSource>().Single(s => s.status == CriAtomSource.Status.Playing);
			Runtime.Run(1.5f);
			Assert.Equal(CriAtomSource.Status.PlayEnd, se.status);
		}

		/// <summary>
		/// Polls the scene until the object at the path exists, giving up after the given seconds
		/// (30 by default).
		/// </summary>
		static bool Reach(string path, float seconds = 30f) { return Runtime.RunUntil(() => Player.Game.Find(path) != null, seconds); }

		/// <summary>An MP4 file's header boxes: the movie's time scale and length ('mvhd'), a track of the given frame size ('tkhd').</summary>
		static string Mp4(string folder, int lengthMs, int width, int height)
		{
			// mvhd body: 12 zero bytes for version, flags and the two times, then time scale 1000
			// and duration lengthMs, so the length is in milliseconds (2500 gives 2.5 s), then 80
			// zero bytes for the rest of the box.
			byte[] mvhd = Box("mvhd", new byte[12].Concat(Be(1000)).Concat(Be(lengthMs)).Concat(new byte[80]).ToArray());
			// tkhd holds 76 bytes before width and height, which are 16.16 fixed point, hence the
			// shift: 320 becomes 320 << 16.
			byte[] tkhd = Box("tkhd", new byte[76].Concat(Be(width << 16)).Concat(Be(height << 16)).ToArray());
			string file = Path.Combine(folder, "clip.mp4");
			Directory.CreateDirectory(folder);
			// Layout: ftyp with brand isom, then moov containing mvhd and a trak that wraps tkhd.
			File.WriteAllBytes(file, Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", mvhd.Concat(Box("trak", tkhd)).ToArray())).ToArray());
			return file;
		}

		/// <summary>
		/// The size field counts the 8-byte header too: an 84-byte tkhd body makes a 92-byte box.
		/// </summary>
		static byte[] Box(string type, byte[] body) { return Be(body.Length + 8).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(body).ToArray(); }

		/// <summary>
		/// Big-endian, as MP4 boxes require; Be(1000) gives 00 00 03 E8.
		/// </summary>
		static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		[Fact]
		public void MoviesPlayForTheirClipsLength()
		{
			Player.Game.Boot();
			// Loading must wait until both movie managers exist and the preferences are complete.
			Assert.True(Runtime.RunUntil(() => Toolbox.MovieManager != null && Toolbox.MovieTextureManager != null && CustomPreference.isPreferenceComplete, 20f));
			string clip = Mp4(data, 2500, 320, 180);

			MovieManager movies = Toolbox.MovieManager;
			bool loaded = false, finished = false;
			movies.Load(MovieManager.PlayerId.PLAYER_01, clip, () => loaded = true);
			Runtime.Step();
			Assert.True(loaded && movies.IsReady(MovieManager.PlayerId.PLAYER_01));
			// The rect comes from the tkhd frame size written above, and the duration from mvhd.
			Assert.Equal(new[] { 320f, 180f }, movies.GetCriMovie(MovieManager.PlayerId.PLAYER_01).GetMovieRectInfo());
			Assert.Equal(2500, movies.GetDuration(MovieManager.PlayerId.PLAYER_01));
			movies.Play(MovieManager.PlayerId.PLAYER_01, () => finished = true);
			// 2.0 s into a 2.5 s clip it is still playing; after 0.6 s more (2.6 s in all) the end
			// callback has fired.
			Runtime.Run(2f);
			Assert.True(movies.IsPlay(MovieManager.PlayerId.PLAYER_01));
			Assert.False(movies.IsStopAll());
			Runtime.Run(0.6f);
			Assert.True(finished && movies.IsStopped(MovieManager.PlayerId.PLAYER_01));
			Assert.True(movies.IsStopAll());

			// A missing file puts the player into its error state.
			movies.Load(MovieManager.PlayerId.PLAYER_02, Path.Combine(data, "none.mp4"));
			Assert.True(movies.IsError(MovieManager.PlayerId.PLAYER_02));

			// The scenario's full-screen movie, from the download folder.
			Mp4(Path.Combine(Application.persistentDataPath, "m"), 1500, 1280, 720);
			MovieTextureManager.FullScreen screen = Toolbox.MovieTextureManager.fullScreen;
			int ready = 0, ended = 0;
			screen.SetCallbackReady(() => ready++);
			screen.SetCallbackEnd(() => ended++);
			// The path is relative and resolves against persistentDataPath, where the clip was
			// just written.
			screen.Load("m/clip.mp4");
			Runtime.Step();
			Assert.Equal(1, ready);
			screen.Play();
			// Same timing check for the 1.5 s clip: playing at 1.0 s, ended exactly once at 1.6 s.
			Runtime.Run(1f);
			Assert.True(screen.IsPlaying());
			Assert.Equal(0, ended);
			Runtime.Run(0.6f);
			Assert.Equal(1, ended);
			Assert.True(screen.IsFinished());
		}

		const string Menu = "_Debug/UIRootDebug/DebugMenu", Page = "_Debug/UIRootDebug/DebugPage";

		static bool Shown(string path) { return Player.Game.Find(path) != null; }

		[Fact]
		public void DebugStartOpensTheMenuOnALongPressItsPageAndItsJumpsAndDebugBootsRun()
		{
			var errors = new System.Collections.Generic.List<string>();
			// Every error or exception logged during the run is collected, and the last line
			// requires none.
			Runtime.LogHandler = (message, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message + stack); };
			Player.Game.Boot();
			Assert.True(Reach("_Game/UIRoot/CameraUI/Title"));
			// Two holds at y 700 show the debug page's FPS readout; a hold at y 300 leaves it, and
			// a further hold at y 700 hides it.
			Player.Game.Command("hold 640 700 0");
			Player.Game.Command("hold 640 700 0");
			Assert.True(Shown(Page + "/FPS"));
			Player.Game.Command("hold 640 300 1");
			Assert.True(Shown(Page + "/FPS"));
			Player.Game.Command("hold 640 700 1");
			Assert.False(Shown(Page + "/FPS"));
			Player.Game.Command("hold 640 700 1");
			Player.Game.Click(Menu + "/Tool");
			Player.Game.Click(Menu + "/ServerTest");
			// The server test scene's root object appears at the top level of the hierarchy.
			Assert.True(Runtime.RunUntil(() => GameObject.Find("/ServerTest") != null, 20f));
			Player.Game.Command("hold 640 700 1");
			Assert.False(Shown(Menu + "/ServerTest"));
			Player.Game.Command("hold 640 700 1");
			Player.Game.Click(Menu + "/Scene");
			Player.Game.Click(Menu + "/Deck");
			Assert.True(Runtime.RunUntil(() => GameObject.Find("/CardList") != null, 10f));
			Assert.Empty(errors);
		}

		[Fact]
		public void DebugMenusDeckMinusOneKeepsADeckOfOneCard()
		{
			var mgr = BattleTests.StartPractice();
			var me = mgr.BattlePlayer;
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
			// With the deck cut to one card, Deck -1 has no second card to take.
			me.DeckCardList.RemoveRange(1, me.DeckCardList.Count - 1);
			// In the battle the menu's Option → Battle → Normal → Deck -1 takes the deck's second card, if it has one.
			// (a long press first shuts the debug page that the tutorial tool's logged error opened on the way)
			if (Toolbox.DebugManager.DebugPage.IsEnable) Player.Game.Command("hold 640 700 1");
			Player.Game.Command("hold 640 700 1");
			foreach (var button in new[] { "Option", "Battle", "Normal", "DeckDel" }) Home.Click(Menu + "/" + button);
			// The deck still has its single card, and no exception was thrown.
			Assert.Single(me.DeckCardList);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ScreenPartsFitTheCamerasAndTheWindowAndANormalStartKeepsTheDebugMenuShut()
		{
			// With no boot scene set, the start is a normal one, so the debug menu must stay off.
			Cute.BootApp.BootScene = null;
			var logs = new System.Collections.Generic.List<string>();
			Runtime.LogHandler = (message, stack, type) => logs.Add(message);
			Player.Game.Boot();
			Assert.True(Reach("_Game/UIRoot/CameraUI/Title", 60f));
			// One session start at boot; a pause and resume adds exactly one more.
			Assert.Single(logs, "FoxPlugin: start session");
			Runtime.SetApplicationPaused(true);
			Runtime.SetApplicationPaused(false);
			Assert.Equal(2, logs.Count(l => l == "FoxPlugin: start session"));

			// The camera that renders first clears to transparent; the one it replaces gets its own clear flags back.
			Camera low = new GameObject("Low").AddComponent<Camera>(), other = new GameObject("Other").AddComponent<Camera>();
			// The lowest depth renders first: low (-1) clears to transparent; once other drops to
			// -2, low gets its Skybox back.
			low.depth = -1f;
			other.depth = 5f;
			Runtime.Step();
			Assert.Equal(CameraClearFlags.SolidColor, low.clearFlags);
			Assert.Equal(Color.clear, low.backgroundColor);
			other.depth = -2f;
			Runtime.Step();
			Assert.Equal(CameraClearFlags.Skybox, low.clearFlags);
			Assert.Equal(CameraClearFlags.SolidColor, other.clearFlags);
			Assert.Equal(0.75f, Player.Game.Find("_Game/UIRoot/CameraUI").GetComponent<Camera>().orthographicSize, 3);
			Assert.Equal(58.7f, GameMgr.GetIns().GetGameObjMgrIns().GetSubUICamera().fieldOfView, 1);

			// A 3000x1000 window is cut to 16:9 width: 1000 × 16 / 9 truncates to 1777, giving an
			// aspect (height over width) of about 0.5625.
			WindowResize.SetResolution(3000, 1000);
			Assert.Equal(new[] { 1777, 1000 }, new[] { Screen.width, Screen.height });
			Assert.Equal(0.5625f, GameMgr.GetIns().ScreenAspect, 3);
			// A window that is too narrow keeps its width and has its height cut to 3/4: 1000x750,
			// aspect 0.75.
			WindowResize.SetResolution(1000, 1000);
			Assert.Equal(new[] { 1000, 750 }, new[] { Screen.width, Screen.height });
			Assert.Equal(0.75f, GameMgr.GetIns().ScreenAspect, 2);
			WindowResize.SetResolution(1280, 720);

			// On a normal start the same long press leaves the debug menu disabled and unbuilt.
			Player.Game.Command("hold 640 700 1");
			Assert.False(Toolbox.DebugManager.isEnable);
			Assert.Null(Player.Game.Find("_Debug/UIRootDebug/DebugMenu/Scene"));
		}
	}
}
