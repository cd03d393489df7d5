// The home page's menus, tried from the home page as a user past the tutorial: the gift box, settings, account
// transfer, return to title, missions, item history, serial code, language, contact and web views.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class HomeTests : IDisposable
	{
		const string Dialog = Home.Dialog, Page = Home.Page, Mail = Home.Camera + "/Mail";
		readonly string data = Path.Combine(Path.GetTempPath(), "home-tests-" + Guid.NewGuid().ToString("N"));

		public HomeTests()
		{
			Cute.BootApp.BootScene = "Title";
			Runtime.DataFolder = data;
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
		}

		public void Dispose()
		{
			Cute.BootApp.BootScene = null;
			Player.Game.Shutdown();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		[Fact]
		public void MailReceivesAGiftAndThenTheRest()
		{
			Home.Open();
			int rupy = Wizard.Data.Load.data.user_crystal_count.rupy;
			Player.Game.Click(Page + "/LeftBase/MailButton");
			Assert.True(Home.Reach(Mail + "/_scrollView/Mail1/ReceiveButton"));
			Assert.Equal(3, Wizard.Data.MailTop.data.mail_data_list.Count);
			Assert.Equal("Rupies x1000", Home.Text(Mail + "/_scrollView/Mail1/Reward"));
			Assert.Equal("No time limit", Home.Text(Mail + "/_scrollView/Mail1/timeLeft"));
			Player.Game.Click(Mail + "/_scrollView/Mail1/ReceiveButton");
			Assert.True(Home.Reach(Dialog + "/scrollView/New Game Object"));
			Assert.Equal("Rupies x1000", Home.Text(Dialog + "/scrollView/New Game Object"));
			Assert.Equal(rupy + 1000, Wizard.Data.Load.data.user_crystal_count.rupy);
			Assert.Null(Player.Game.Find(Mail + "/_scrollView/Mail1"));
			Home.Press("Close");
			Player.Game.Click(Mail + "/_receiveAllButton");
			Assert.True(Runtime.RunUntil(() => Wizard.Data.MailTop.data.mail_data_list.Count == 0 && Wizard.Data.MailTop.data.mail_history_list.Count == 3, 10f));
			Assert.Equal("There are no gifts.", Home.Text(Mail + "/_emptyLabel"));
			Assert.Empty(Home.Exceptions);
		}
	}
}
