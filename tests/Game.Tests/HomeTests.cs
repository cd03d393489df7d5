// The home page's menus, tried from the home page as a user past the tutorial: the gift box, settings, account
// transfer, return to title, missions, item history, serial code, language, contact and web views.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from GameTest's constructor, which points the game at a fresh data folder,
	/// and ends in its Dispose, which shuts the game down. Home.SignUp clears Home.Exceptions and
	/// installs the exception collector, so each closing Assert.Empty covers everything logged
	/// since that test's own sign-up.
	/// </summary>
	public class HomeTests : GameTest
	{
		/// <summary>
		/// Error is the system layer's dialog, where refusals appear, kept apart from the front
		/// layer's Dialog. Mail sits directly under the UI camera, not under the home page.
		/// </summary>
		const string Dialog = Home.Dialog, Page = Home.Page, Mail = Home.Camera + "/Mail", Menu = Page + "/MenuSetting", Error = "_Game/SystemLayer/DialogClose(Clone)";
		/// <summary>The home page with the notice it opens for a new user (the information page, shown by the web view) closed, the footer's other menu open and one of its buttons clicked.</summary>
		static void OpenMenu(string button)
		{
			Home.Open();
			// The notice's text is awaited first, so the Close pressed next is the one shown with
			// that notice.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find("_Game/WebViewManager/Page") != null && Home.Text("_Game/WebViewManager/Page").StartsWith("Welcome"), 10f));
			Home.Press("Close");
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			// Unlike Home.Click, no time is run after this click, so each caller waits for
			// whatever the button opens.
			Assert.True(Home.Reach(Menu + "/" + button));
			Player.Game.Click(Menu + "/" + button);
		}

		/// <summary>Waits for a dialog (of the front layer, or an error's of the system layer) showing the text.</summary>
		static bool Shows(string text, string dialog = Dialog)
		{
			// Returns false after 20 seconds instead of asserting, so callers wrap it in
			// Assert.True. The whole DetailMsg text must match exactly, line breaks included.
			return Runtime.RunUntil(() => Player.Game.Find(dialog + "/DetailMsg") != null && Home.Text(dialog + "/DetailMsg") == text, 20f);
		}

		/// <summary>Closes the error dialog showing the text.</summary>
		static void Refused(string text)
		{
			Assert.True(Shows(text, Error));
			Player.Game.Click(Error + "/button1");
			// The second of run time lets the error dialog close before the next step looks for
			// anything.
			Runtime.Run(1f);
		}

		[Fact]
		public void MailReceivesAGiftAndThenTheRest()
		{
			Home.Open();
			// The balance is captured before receiving, so the check below is relative: whatever
			// the user holds, one gift must add exactly 1000.
			int rupy = Wizard.Data.Load.data.user_crystal_count.rupy;
			Player.Game.Click(Page + "/LeftBase/MailButton");
			Assert.True(Home.Reach(Mail + "/_scrollView/Mail1/ReceiveButton"));
			Assert.Equal(3, Wizard.Data.MailTop.data.mail_data_list.Count);
			Assert.Equal("Rupies x1000", Home.Text(Mail + "/_scrollView/Mail1/Reward"));
			Assert.Equal("No time limit", Home.Text(Mail + "/_scrollView/Mail1/timeLeft"));
			// Receiving one gift shows a reward dialog listing it and removes its row from the
			// list at once.
			Player.Game.Click(Mail + "/_scrollView/Mail1/ReceiveButton");
			Assert.True(Home.Reach(Dialog + "/scrollView/New Game Object"));
			Assert.Equal("Rupies x1000", Home.Text(Dialog + "/scrollView/New Game Object"));
			Assert.Equal(rupy + 1000, Wizard.Data.Load.data.user_crystal_count.rupy);
			Assert.Null(Player.Game.Find(Mail + "/_scrollView/Mail1"));
			Home.Press("Close");
			Player.Game.Click(Mail + "/_receiveAllButton");
			// Of the three gifts, one was received singly and two by receive-all, so the list ends
			// at 0 and the history at 3.
			Assert.True(Runtime.RunUntil(() => Wizard.Data.MailTop.data.mail_data_list.Count == 0 && Wizard.Data.MailTop.data.mail_history_list.Count == 3, 10f));
			Assert.Equal("There are no gifts.", Home.Text(Mail + "/_emptyLabel"));
			Assert.Empty(Home.Exceptions);
		}
	
		[Fact]
		public void SettingsSaveAToggleAndSetTheSound()
		{
			OpenMenu("Setting");
			string rows = Dialog + "/SettingBase(Clone)/m_scrollView";
			Assert.True(Home.Reach(rows + "/TURN_END_CONFIRM/_toggleButton"));
			// The starting state is read from the saved preference rather than assumed, so the
			// check holds whichever default the game has.
			bool confirm = Wizard.PlayerPrefsWrapper.GetBool(Wizard.PlayerPrefsWrapper.CONFIRM_TURN_END);
			Assert.Equal(confirm ? "On" : "Off", Home.Text(rows + "/TURN_END_CONFIRM/_stateLabel"));
			// No time is run after this click, so the preference and the label must both change
			// within the click itself.
			Player.Game.Click(rows + "/TURN_END_CONFIRM/_toggleButton");
			Assert.Equal(!confirm, Wizard.PlayerPrefsWrapper.GetBool(Wizard.PlayerPrefsWrapper.CONFIRM_TURN_END));
			Assert.Equal(confirm ? "Off" : "On", Home.Text(rows + "/TURN_END_CONFIRM/_stateLabel"));
			SoundMgr sound = GameMgr.GetIns().GetSoundMgrIns();
			// A single click is expected to turn mute on and to mute all three channels: BGM,
			// sound effects and voice.
			Player.Game.Click(rows + "/SOUND/_toggleButton");
			Assert.True(Wizard.PlayerPrefsWrapper.GetBool(Wizard.PlayerPrefsWrapper.SOUND_MUTE));
			Assert.True(sound.IsBgmMuted() && sound.IsSeMuted() && sound.IsVoiceMuted());
			// The slider's value is set directly instead of dragging it. The new value must reach
			// the saved preference, the sound manager and the label, which shows 0.3 as 3.
			Player.Game.Find(rows + "/BGM/m_slider").GetComponent<UISlider>().value = 0.3f;
			Assert.Equal(0.3f, Wizard.PlayerPrefsWrapper.GetValue(Wizard.PlayerPrefsWrapper.BGM_VOLUME));
			Assert.Equal(0.3f, sound.GetBgmVolume());
			Assert.Equal("3", Home.Text(rows + "/BGM/m_valueLabel"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void TransferCodeIsIssuedAndTakesTheAccountOverOnAnotherDevice()
		{
			OpenMenu("Data");
			Home.Press("Continue");
			string account = Dialog + "/AccountBase(Clone)";
			Player.Game.Click(account + "/TransferContainer/ButtonGetCode/Button");
			Home.Press("Issue");
			Player.Game.Type(account + "/InputContainer/UserInputArea", "aoi@example.com");
			Player.Game.Click(account + "/InputContainer/CheckBoxPrivacyPolicy");
			Home.Press("Send");
			Assert.True(Shows("The transfer code has been sent to your mail address."));
			// The viewer ID is read now, before the wipe below, because the confirmation and the
			// title screen are later checked against it.
			int viewer = Cute.Certification.ViewerId;
			// The issued code is read from the server's saved state in the data folder rather than
			// from any mail.
			var state = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "server-state.json")));
			string code = state.RootElement.GetProperty("Users").GetProperty(viewer.ToString()).GetProperty("TransitionCode").GetString();
			// The unknown code tried below is also ten characters long, the same length as an
			// issued one.
			Assert.Equal(10, code.Length);

			// Another device: no saved data; an unknown code finds nothing, the issued one takes the account over.
			UnityEngine.PlayerPrefs.DeleteAll();
			// This clears the same loaded state the GameTest constructor clears. The server state
			// file in the data folder is left alone, so the account can still be found.
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
			Player.Game.Boot();
			// The first pass types the unknown code, closes the refusal and comes back to the
			// title's transfer button. The second pass uses the issued code and falls through to
			// the confirmation.
			foreach (string typed in new[] { "UNKNOWN000", code }) {
				Assert.True(Home.Reach(Home.Camera + "/Title/DataTransferButton"));
				Player.Game.Click(Home.Camera + "/Title/DataTransferButton");
				Assert.True(Home.Reach(Dialog + "/AccountBase(Clone)/TransferContainer/ButtonGrid/BtnTransferCode/Button"));
				Player.Game.Click(Dialog + "/AccountBase(Clone)/TransferContainer/ButtonGrid/BtnTransferCode/Button");
				Assert.True(Home.Reach(Dialog + "/DialogInput(Clone)/Input"));
				Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", typed);
				Player.Game.Click(Dialog + "/button1");
				if (typed != code) {
					Refused("No game data was found for that transfer code.");
				}
			}
			// The name is Home.Open's default, and the ID is the one read before the wipe.
			Assert.True(Shows("Transfer this game data to this device?\nID: " + viewer + "\nName: Aoi\nRank: Beginner0"));
			Home.Press("Transfer");
			// Two Transfer presses in a row: each Press waits until the first button again reads
			// Transfer.
			Home.Press("Transfer");
			Home.Press("OK");
			// The title showing the old viewer ID confirms that the account was taken over on the
			// wiped device.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Camera + "/Title/ViewerIdLabel") != null && Home.Text(Home.Camera + "/Title/ViewerIdLabel") == "ID:" + viewer, 60f));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ReturnToTitleReachesTheTitleAgain()
		{
			OpenMenu("ReturnTitle");
			Home.Press("Return");
			// The return can take a full reload, so up to 60 seconds are allowed.
			Assert.True(Home.Reach(Home.Camera + "/Title/TapToStartButton", 60f));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void MissionsListTheMissionsAndTheAchievementsNotReached()
		{
			Home.Open();
			Player.Game.Click(Page + "/LeftBase/MissionButton");
			string list = Home.Camera + "/Mission/m_MissionBase/MissionScrollView";
			// The achievement's button is the last part of the list checked, so waiting on it
			// ensures the rows below have been built.
			Assert.True(Home.Reach(list + "/Achievement1/Button"));
			Assert.Equal("Win 2 battles", Home.Text(list + "/Mission1/Name"));
			Assert.Equal("0/2", Home.Text(list + "/Mission1/Progress"));
			Assert.Equal("Retire", Home.Text(list + "/Mission1/Button/Label"));
			Assert.Equal("Rupies x100", Home.Text(list + "/Achievement1/Reward"));
			// The achievement's reward button is disabled because it has not been reached.
			Assert.False(Player.Game.Find(list + "/Achievement1/Button").GetComponent<UIButton>().isEnabled);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ItemHistoryListsWhatCame()
		{
			OpenMenu("ItemHistory");
			string row = Dialog + "/DialogRewardScroll(Clone)/ScrollView/WrapContent/New Game Object/Item(Clone)";
			Assert.True(Home.Reach(row + "/_titleLabel"));
			// The first row of the history is the login bonus that a new user has received.
			Assert.Equal("Login bonus 1", Home.Text(row + "/_titleLabel"));
			Assert.Equal("Rupies", Home.Text(row + "/_nameLabel"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void SerialCodeWrongIsRefusedAndRightSendsItsGifts()
		{
			OpenMenu("CodeInput");
			string input = Dialog + "/DialogInput(Clone)/Input";
			Assert.True(Home.Reach(input));
			Assert.NotNull(Player.Game.Find(Dialog + "/button1_grey"));   // nothing to send until 16 characters are typed
			// The wrong code is still 16 characters long, so the send button is active and the
			// server decides.
			Player.Game.Type(input, "WRONGCODE0000000");
			Player.Game.Click(Dialog + "/button1");
			Refused("That code is not valid or has already been used.");
			// The refusal closes the input dialog, so the menu button is clicked again to reopen
			// it.
			Player.Game.Click(Menu + "/CodeInput");
			Assert.True(Home.Reach(input));
			Player.Game.Type(input, "WELCOME2016GIFTS");
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Shows("The code has been accepted."));
			Home.Press("OK");
			// The serial code's gift arrives as the fourth row, because this user's three starting
			// gifts are still unreceived.
			Assert.True(Home.Reach(Mail + "/_scrollView/Mail4"));
			Assert.Equal("Serial code WELCOME2016GIFTS", Home.Text(Mail + "/_scrollView/Mail4/Message"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LanguageSwitchSavesTheChoiceAndRestarts()
		{
			OpenMenu("SwitchLanguage");
			Assert.True(Home.Reach(Dialog + "/scrollView/Item1"));
			Assert.Equal("日本語", Home.Text(Dialog + "/scrollView/Item1"));
			Player.Game.Click(Dialog + "/scrollView/Item1");
			Home.Press("OK");
			Assert.True(Shows("Switch the language to 日本語? The game will restart from the title screen."));
			Home.Press("OK");
			// The choice has been saved before the restart finishes, and it is stored under its
			// own code, not under the name shown.
			Assert.Equal("Jpn", Cute.SavedataManager.GetString("LANG_SETTING", ""));
			Assert.True(Home.Reach(Home.Camera + "/Title/TapToStartButton", 60f));
			Assert.Empty(Home.Exceptions);
		}
	
		[Fact]
		public void ContactOpensTheHelpURLWithTheCheckedInformationAndHelpItsWebView()
		{
			OpenMenu("Contact");
			var opened = new System.Collections.Generic.List<string>();
			var log = Runtime.LogHandler;
			// Wraps the existing handler, so exceptions are still collected while every logged
			// message is also recorded. Opening a URL and loading a web view are only seen as log
			// messages.
			Runtime.LogHandler = (message, stack, type) => { log(message, stack, type); opened.Add(message); };
			Assert.True(Home.Reach(Dialog + "/Support(Clone)/_table/Row0/Check"));
			Assert.Equal("Send my user ID", Home.Text(Dialog + "/Support(Clone)/_table/Row0/Label"));
			Player.Game.Click(Dialog + "/Support(Clone)/_table/Row0/Check");
			Player.Game.Click(Dialog + "/Support(Clone)/_table/Row3/Check");
			Player.Game.Click(Dialog + "/Support(Clone)/_table/Row3/Check");   // checked, then unchecked: no device
			Home.Press("Open");
			// Only the user ID was left checked, so the URL carries just the language and the user
			// ID.
			Assert.True(Runtime.RunUntil(() => opened.Contains("Application.OpenURL: https://support.example/contact?lang=en&userid=" + Cute.Certification.ViewerId), 10f));
			// The footer's other menu is still open behind the contact dialog, so Help can be
			// clicked directly.
			Player.Game.Click(Menu + "/Help");
			Assert.True(Runtime.RunUntil(() => opened.Any(m => m.StartsWith("WebViewObject: load ") && m.EndsWith("/faq/top?lang=Eng")), 10f));
			Assert.Empty(Home.Exceptions);
		}
	}
}
