// The network core: tasks sent by Cute.NetworkManager to the servers' stand-in, their answers decoded into
// Wizard.Data, and the error paths (result code, HTTP status, time-out, retry) reaching INetworkUI.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Cute;
using UnityEngine.StandIn;
using Wizard;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Stands in for the game's network UI: each loading or popup call appends its name, plus the
	/// result code where one is passed, to Calls, so a test can check which error path ran and in
	/// what order. Keep is what IsKeepLastRequest answers, and the retry test sets it to choose
	/// whether a failed request is kept.
	/// </summary>
	public class RecordingNetworkUI : INetworkUI
	{
		public readonly List<string> Calls = new List<string>();
		public bool Keep;
		public bool IsKeepLastRequest() { return Keep; }
		public void SetKeepLastRequest(bool flag) { Keep = flag; }
		public void StartLoading(bool notEditor = false) { Calls.Add("StartLoading"); }
		public void StopLoading() { Calls.Add("StopLoading"); }
		public void GoToMypage() { Calls.Add("GoToMypage"); }
		public void SoftwareRest() { Calls.Add("SoftwareRest"); }
		public void OpenGoToTitleErrorPopUp(string title, string message, string errorCode = "") { Calls.Add("OpenGoToTitleErrorPopUp"); }
		public void OpenCloseOnlyErrorPopUp(int resultCode) { Calls.Add("OpenCloseOnlyErrorPopUp " + resultCode); }
		public void OpenAccountBlockErrorPopUp(int resultCode) { Calls.Add("OpenAccountBlockErrorPopUp " + resultCode); }
		public void OpenOtherServerErrorPopUp(int resultCode) { Calls.Add("OpenOtherServerErrorPopUp " + resultCode); }
		public void OpenGotoStoreErrorPopup() { Calls.Add("OpenGotoStoreErrorPopup"); }
		public void OpenRetryFailErrorPopup() { Calls.Add("OpenRetryFailErrorPopup"); }
		public void OpenTimeOutErrorPopUp() { Calls.Add("OpenTimeOutErrorPopUp"); }
		public void OpenHttpStatusErrorPopUp() { Calls.Add("OpenHttpStatusErrorPopUp"); }
		public void OpenResourceVersionUpPopUp() { Calls.Add("OpenResourceVersionUpPopUp"); }
		public void OpenSessionErrorPopUp() { Calls.Add("OpenSessionErrorPopUp"); }
		/// <summary>
		/// This one records nothing and defers to NetworkDefine, so the manager's choice of the
		/// close-only popup follows the game's own rule.
		/// </summary>
		public bool isCloseDialogGroupError(int resultCode) { return NetworkDefine.IsCloseOnlyDialogError(resultCode); }
		public void OpenAllMaintenancePopUp(int resultCode, string endTime) { Calls.Add("OpenAllMaintenancePopUp " + resultCode); }
		public void OpenStrictServerErrorPopUp(int resultCode) { Calls.Add("OpenStrictServerErrorPopUp " + resultCode); }
		public void OpenEachFunctionMaintenancePopUp(int resultCode) { Calls.Add("OpenEachFunctionMaintenancePopUp " + resultCode); }
		public void OpenSocialServiceNoResponseErrorPopup() { Calls.Add("OpenSocialServiceNoResponseErrorPopup"); }
	}

	/// <summary>
	/// xUnit builds a new instance for each test and calls Dispose after it, so each test boots its
	/// own game and gets a fresh recorder.
	/// </summary>
	public class NetworkTests : IDisposable
	{
		const string TitleView = "_Game/UIRoot/CameraUI/Title";
		readonly RecordingNetworkUI ui = new RecordingNetworkUI();
		NetworkManager network;

		/// <summary>
		/// Clears the boot scene that BootToTitle set before shutting down, so the next test does
		/// not inherit a Title boot.
		/// </summary>
		public void Dispose() { Cute.BootApp.BootScene = null; Player.Game.Shutdown(); }

		/// <summary>
		/// Boots straight into Title and waits up to 30 s for its view. With recordUI the manager's
		/// popups go to the recorder instead of the screen; the title tap test passes false to keep
		/// the game's own UI.
		/// </summary>
		void BootToTitle(bool recordUI = true)
		{
			Cute.BootApp.BootScene = "Title";
			Player.Game.Boot();
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(TitleView) != null, 30f));
			network = Toolbox.NetworkManager;
			if (recordUI) network.NetworkUI = ui;
		}

		/// <summary>Sends a task as the game does and returns the callback it ended in ("ok Success", "fail TimeOut", "code 207").</summary>
		string Send(NetworkTask task, float seconds = 10f)
		{
			var got = new List<string>();
			network.StartCoroutine(network.Connect(task, c => got.Add("ok " + c), c => got.Add("fail " + c), c => got.Add("code " + c)));
			Assert.True(Runtime.RunUntil(() => got.Count > 0, seconds));
			// One more frame lets a second callback from the same task join the result, so the
			// string shows it instead of hiding it behind the first.
			Runtime.Step();
			return string.Join(",", got);
		}

		static NameUpdateTask Rename(string name) { var t = new NameUpdateTask(); t.SetParameter(name); return t; }

		static LoadTask Load() { var t = new LoadTask(); t.SetParameter(); return t; }

		static string AppRoot() { return HostMap.Map(CustomPreference.GetApplicationServerURL()); }

		[Fact]
		public void NameUpdateReachesTheServerAndLoadIndexFillsData()
		{
			BootToTitle();
			Assert.Equal("ok Success", Send(Load()));
			Assert.Equal("ok Success", Send(Rename("Tester")));
			// A second load after the rename checks that the name was stored by the server, not
			// only on the client.
			Assert.Equal("ok Success", Send(Load()));
			Assert.Equal("Tester", Data.Load.data.user_info.name);
			Assert.NotEmpty(Data.Load.data.user_card_list);
			// Any recorded call starting with "Open" would mean an error popup was shown.
			Assert.DoesNotContain(ui.Calls, c => c.StartsWith("Open"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RefusedRequestCallsTheResultCodeCallbackAndOpensItsPopupUnlessSkipped(bool skip)
		{
			BootToTitle();
			Assert.Equal("ok Success", Send(Load()));
			NameUpdateTask task = Rename("a name far too long for the server");
			if (skip) task.SkipAllCuteResultCodeCheckErrorPopup();
			Assert.Equal("code 207", Send(task));
			Assert.Equal(skip ? 0 : 1, ui.Calls.FindAll(c => c == "OpenCloseOnlyErrorPopUp 207").Count);
		}

		[Theory]
		[InlineData("http", false, "OpenHttpStatusErrorPopUp", "fail Error")]
		[InlineData("http", true, "OpenGoToTitleErrorPopUp", "fail Error")]
		[InlineData("timeout", false, "OpenTimeOutErrorPopUp", "fail TimeOut")]
		public void FailedConnectionCallsTheFailureCallbackAndOpensItsPopup(string kind, bool packOpen, string popup, string result)
		{
			BootToTitle();
			TcpListener silent = null;
			if (kind == "http") {
				CustomPreference.SetApplicationServerURL(AppRoot().Replace("/app/", "/no-app/"));
			} else {
				// Port 0 takes a free port. The OS accepts connections into the backlog, but
				// nothing reads or answers them, so the request runs into NetworkManager.TimeOut.
				silent = new TcpListener(IPAddress.Loopback, 0);
				silent.Start();
				CustomPreference.SetApplicationServerURL("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/app/");
			}
			try {
				NetworkTask task = Load();
				// The same HTTP failure on a pack opening leads to the go-to-title popup instead
				// of the HTTP-status one.
				if (packOpen) { var p = new PackOpenTask(); p.SetParameter(1, 1, 1, 1); task = p; }
				Assert.Equal(result, Send(task, NetworkManager.TimeOut + 5f));
				// Exact order: loading shown, loading hidden, then a single popup.
				Assert.Equal(new[] { "StartLoading", "StopLoading", popup }, ui.Calls);
			} finally {
				if (silent != null) silent.Stop();
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void RetryResendsOnlyTheRequestTheRetryDialogKeeps(bool keep)
		{
			BootToTitle();
			string root = AppRoot();
			CustomPreference.SetApplicationServerURL(root.Replace("/app/", "/no-app/"));
			ui.Keep = keep;
			Assert.Equal("fail Error", Send(Load()));
			CustomPreference.SetApplicationServerURL(root);
			// With the URL restored, Retry resends the failed load only when Keep was set.
			// Otherwise it opens the retry-fail popup.
			network.StartCoroutine(network.Retry());
			Runtime.Run(1f);
			Assert.Equal(keep, Data.Load.data != null);
			Assert.Equal(!keep, ui.Calls.Contains("OpenRetryFailErrorPopup"));
			// A second Retry has nothing left to resend in either case, so it always ends in the
			// retry-fail popup.
			network.StartCoroutine(network.Retry());
			Runtime.Step();
			Assert.Contains("OpenRetryFailErrorPopup", ui.Calls);
		}

		[Fact]
		public void TitleTapRunsTheStartCheckAndLoadIndexIntoData()
		{
			BootToTitle(false);
			Assert.True(Toolbox.BootNetwork.IsDoneGameStartCheck);
			// Cleared so the wait below can only pass on the load that the tap itself starts.
			Data.Load.data = null;
			Player.Game.Click(TitleView + "/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => Data.Load.data != null, 30f));
			Assert.NotEmpty(Data.Load.data.user_card_list);
		}
	}
}
