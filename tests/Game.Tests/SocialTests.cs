// The social views from the home page's other menu (friends, profile, ranking), room invitations between two users,
// and the battle-point reward and tournament sign-up calls, against the servers' stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class SocialTests : GameTest
	{
		const string Camera = Home.Camera, Dialog = Home.Dialog, Friend = Camera + "/Friend", Menu = Friend + "/CategoryMenu", Rows = Friend + "/ScrollObject/ScrollContentsObject/ScrollViewObject/WrapContents";

		public SocialTests()
		{
			As("a");
		}

		/// <summary>Plays the user whose saved data is in the folder (a new device: its own id); the servers' stand-in stays.</summary>
		void As(string user)
		{
			// Every test starts in the folder of user "a" because the constructor calls this
			// method. Pointing the data folder at another user's subfolder switches the player.
			// Clearing the loaded data and the load-done flag makes the next Home.Open or Login
			// load again instead of keeping the previous user's state.
			Runtime.DataFolder = Path.Combine(data, user);
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
		}

		/// <summary>A user signed up before returns to the home page.</summary>
		static void Login(string name)
		{
			// A reset followed by the title tap stands in for a returning user. That is why Login,
			// not Home.Open, is used after switching back to a user who already signed up.
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			// The wait passes only when the name label exists and shows this user's name, and no
			// loading overlay is left in the tree. The Find check comes first so the label's text
			// is read only once it exists. The limit is 60 seconds.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null
				&& Home.Text(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") == name && !Player.Game.Tree().Contains("LoadingInScene(Clone)"), 60f));
		}

		/// <summary>Opens a view from the home page's other menu.</summary>
		static void Open(string button, string view)
		{
			// The footer's Setting button opens the other menu. The 2 seconds let it appear before
			// its button is clicked.
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuSetting/" + button);
			// The view counts as open only when its object exists and no "LoadingInScene" object
			// remains. Clicks made while loading could land on nothing.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Camera + "/" + view) != null && !Player.Game.Tree().Contains("LoadingInScene"), 30f));
			Runtime.Run(1f);
		}

		/// <summary>
		/// The NotNull check makes a missing path fail at this step, not at a later assertion. The
		/// 2 seconds let the click's dialog or list settle.
		/// </summary>
		static void Click(string path) { Assert.NotNull(Player.Game.Find(path)); Player.Game.Click(path); Runtime.Run(2f); }

		/// <summary>
		/// Rows are children named by their position, so Row(0) reads the first listed user's name.
		/// </summary>
		static string Row(int i) { return Home.Text(Rows + "/" + i + "/FriendName"); }

		[Fact]
		public void FriendRequestSentByOneUserIsApprovedByTheOther()
		{
			Home.Open("Aoi");
			// The viewer id is kept before As("b") switches the player, because PlayerStaticData
			// then holds the second user.
			int aoi = Wizard.PlayerStaticData.UserViewerID;
			As("b");
			Home.Open("Ren");
			Open("Friend", "Friend");
			Assert.Equal("Sent Requests", Home.Text(Menu + "/ApplyButton/Label"));
			Click(Menu + "/SearchButton");
			// An id with no user is searched first. The error dialog must close without leaving
			// the dialog root behind.
			Player.Game.Type(Friend + "/PlayerSearchObject/UIInputObject", "999999999");
			Click(Friend + "/PlayerSearchObject/PlayerSearchButton");
			Click("_Game/SystemLayer/DialogClose(Clone)/button1");   // no such user
			Assert.Null(Player.Game.Find(Dialog));
			Player.Game.Type(Friend + "/PlayerSearchObject/UIInputObject", aoi.ToString());
			Click(Friend + "/PlayerSearchObject/PlayerSearchButton");
			Assert.Equal("Aoi", Home.Text(Dialog + "/FriendInfoObject(Clone)/FriendName"));
			// Two dialogs follow the search result. Each is answered with its first button.
			Click(Dialog + "/button1");
			Click(Dialog + "/button1");
			Click(Menu + "/ApplyButton");
			Assert.Equal("Aoi", Row(0));
			Click(Menu + "/SearchButton");
			// After going back to the search tab, the sent-requests tab's own controls must be
			// gone from the tree.
			Assert.DoesNotContain("AllSendApplyRemoveButton", Player.Game.Tree());   // the sent requests' Cancel All stays with its list
			Assert.DoesNotContain("CategoryTitleLabel", Player.Game.Tree());   // and so does its title

			As("a");
			Login("Aoi");
			Open("Friend", "Friend");
			// The badge counts the received requests. The one request sent above gives "1".
			Assert.Equal("1", Home.Text(Menu + "/PopSprite/PopLabel"));
			Click(Menu + "/ApplyReceivedButton");
			Assert.Equal("Ren", Row(0));
			Click(Rows + "/0/RightButton");
			Click(Dialog + "/button1");
			Click(Menu + "/FriendButton");
			Assert.Equal("Ren", Row(0));
			// Removing a friend is confirmed through three dialogs: the right button, then two
			// first-button presses.
			Click(Rows + "/0/RightButton");   // remove
			Click(Dialog + "/button1");
			Click(Dialog + "/button1");
			Assert.Null(Player.Game.Find(Rows + "/0/FriendName"));
			Assert.Empty(Player.Game.Server.Db.Get(aoi).Friends);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ProfileRenamesTheUserAndChangesItsEmblemAndKeepsANameTheServerRefuses()
		{
			const string Page = Camera + "/Profile/_mainPage";
			Home.Open("Aoi");
			Open("Profile", "Profile");
			Assert.Equal("Aoi", Home.Text(Page + "/_label_userName"));
			Assert.DoesNotContain("_label_headline_MP", Player.Game.Tree());   // a new user's rank shows battle points, not master points
			Click(Page + "/_obj_userNameChangeBtn");
			Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", "Kai");
			Click(Dialog + "/button1");
			Assert.Equal("Kai", Home.Text(Page + "/_label_userName"));
			Click(Dialog + "/button1");

			Click(Page + "/_obj_userNameChangeBtn");
			Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", "Kai\u0007");
			Click(Dialog + "/button1");
			// The refused name leaves the label at the earlier accepted name.
			Click("_Game/SystemLayer/DialogClose(Clone)/button1");   // the server's refusal
			Assert.Equal("Kai", Home.Text(Page + "/_label_userName"));

			Assert.Equal("1", Player.Game.Find(Page + "/_tex_emblem").GetComponent<UITexture>().mainTexture.name);
			Click(Page + "/_obj_emblemChangeBtn");
			Click(Dialog + "/EmblemSelectList(Clone)/m_objPanel/Frame1 (Clone)/1 (Clone)/objs0");   // the page shows in the second frame first
			Click(Dialog + "/button1");
			Assert.Equal("2", Player.Game.Find(Page + "/_tex_emblem").GetComponent<UITexture>().mainTexture.name);
			Assert.Equal(2, Wizard.PlayerStaticData.UserEmblemID);
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>The debug tool's battle points for the user playing (the program's DebugTask).</summary>
		static void AddBattlePoints(int n)
		{
			// The callback sets done, and the wait gives the round trip up to 10 seconds. A call
			// that never answers fails the assertion.
			var task = new Wizard.DebugTask("add_battle_point");
			task.SetParameter(n);
			bool done = false;
			UIManager.GetInstance().StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, c => done = true));
			Assert.True(Runtime.RunUntil(() => done, 10f));
		}

		[Fact]
		public void RankingListsTheUsersByBattlePointsAndSwitchesToClassWins()
		{
			const string Ranking = Camera + "/Ranking", List = Ranking + "/_normalRankingCompo/_scrollView";
			Home.Open("Aoi");
			AddBattlePoints(300);
			As("b");
			Home.Open("Ren");
			AddBattlePoints(100);
			// Both values change while the database's lock is held, so the server reads them
			// together.
			lock (Player.Game.Server.Db.Sync) {   // Ren won 4 times with the first class last month: the season ends at the next request
				Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID).Class(1).Win = 4;
				// The season is stored as year times 100 plus month. Taking both parts from the
				// same AddMonths(-1) result keeps January's previous month in the previous year's
				// December.
				Player.Game.Server.Db.Season = DateTime.Now.AddMonths(-1).Year * 100 + DateTime.Now.AddMonths(-1).Month;
			}
			Open("Ranking", "Ranking");
			// Battle points order the list: the first user with 300 ranks first and the second
			// with 100 ranks second. The you-mark shows only on the row of the player's own user.
			Assert.Equal("Aoi", Home.Text(List + "/1(Clone)/_label_playerName"));
			Assert.Equal("300", Home.Text(List + "/1(Clone)/_label_winNum"));
			Assert.Equal("Ren", Home.Text(List + "/2(Clone)/_label_playerName"));
			Assert.NotNull(Player.Game.Find(List + "/2(Clone)/_obj_youMarkSprite"));
			Assert.Null(Player.Game.Find(List + "/1(Clone)/_obj_youMarkSprite"));
			Assert.Null(Player.Game.Find(List + "/3(Clone)"));

			Click(Ranking + "/_menuOBT/_obj_grid/1(Clone)");
			Assert.Null(Player.Game.Find(List));
			Assert.NotNull(Player.Game.Find(Ranking + "/_classRankingCompo/_obj_errorMsgPos/ErrorMsg(Clone)"));   // no class wins yet
			string header = Ranking + "/_classRankingCompo/_obj_headerPos/Header(Clone)", term = Home.Text(header + "/_label_aggregateTerm");
			Click(header + "/_obj_seasonBtn");
			Assert.NotEqual(term, Home.Text(header + "/_label_aggregateTerm"));   // last month's list
			Assert.Equal("Ren", Home.Text(Ranking + "/_classRankingCompo/_scrollView/1(Clone)/_label_playerName"));
			Assert.Equal("4", Home.Text(Ranking + "/_classRankingCompo/_scrollView/1(Clone)/_label_winNum"));
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Runs one of the program's tasks to its answer; the result code, or 0 when the call failed.</summary>
		static int Call(Wizard.BaseTask task)
		{
			// The code starts at -1, and the wait below runs until a callback sets it to 0 or
			// more. The first callback sets 1, the second sets 0, and the third passes on its
			// argument.
			int code = -1;
			task.SkipAllCuteResultCodeCheckErrorPopup();
			UIManager.GetInstance().StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, c => code = 1, c => code = 0, e => code = e));
			Assert.True(Runtime.RunUntil(() => code >= 0, 10f));
			return code;
		}

		/// <summary>Presses the first button of the dialog opened last.</summary>
		static void PressTop()
		{
			// Last takes the final active DialogClose child in the front layer's order. If none
			// exists, Last throws and the test fails here.
			var top = Player.Game.Find("_Game/frontLayer").transform.Cast<UnityEngine.Transform>().Last(t => t.gameObject.activeSelf && t.name == "DialogClose(Clone)");
			// DontRequireReceiver keeps SendMessage from raising an error when no component
			// answers OnClick.
			top.Find("button1").gameObject.SendMessage("OnClick", UnityEngine.SendMessageOptions.DontRequireReceiver);
			Runtime.Run(2f);
		}

		[Fact]
		public void RoomOwnerInvitesAFriendWhoseHomePageShowsTheInvitationAndAcceptsIt()
		{
			const string Room = Camera + "/Room", Invite = Room + "/InviteFriend";
			Home.Open("Aoi");
			int aoi = Wizard.PlayerStaticData.UserViewerID;
			As("b");
			Home.Open("Ren");
			int ren = Wizard.PlayerStaticData.UserViewerID;
			Assert.Null(Player.Game.Find(Home.Page + "/InviteIcon"));
			// The friendship is made through the program's tasks instead of the friend view. The
			// second user sends the request, then the first logs in, fetches the received requests
			// and approves the first one.
			var apply = new Wizard.FriendApplySendTask();
			apply.SetParameter(aoi);
			Assert.Equal(1, Call(apply));

			As("a");
			Login("Aoi");
			var received = new Wizard.ReceiveFriendApplyInfoTask();
			received.SetParameter();
			Assert.Equal(1, Call(received));
			var approve = new Wizard.FriendApplyApproveTask();
			// applyList[0] is the only request sent in this test, so its id is the one to approve.
			approve.SetParameter((int)Wizard.Data.ReceiveFriendApplyInfo.data.applyList[0].id);
			Assert.Equal(1, Call(approve));
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Free");
			Player.Game.Click(Home.Page + "/MenuFree/Room");
			Player.Game.Click(Home.Page + "/MenuFree/Info/CreateButton");
			// The room id label is empty until the room is created. Waiting for text keeps
			// int.Parse from failing on "".
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_labelRoomID") != null && Home.Text(Room + "/m_labelRoomID") != "", 30f));
			int roomId = int.Parse(Home.Text(Room + "/m_labelRoomID"));
			Click(Invite + "/_InviteButtonObject");
			Assert.Equal("Ren", Home.Text(Dialog + "/RoomInviteDialog(Clone)/ScrollViewObject/WrapContents/0/FriendName"));
			Assert.NotNull(Player.Game.Find(Dialog + "/RoomInviteDialog(Clone)/ScrollViewObject/WrapContents/0/EmblemTex").GetComponent<UITexture>().mainTexture);
			Assert.Equal("Invite", Home.Text(Dialog + "/RoomInviteDialog(Clone)/ScrollViewObject/WrapContents/0/ButtonObject/ButtonLabel"));
			Click(Dialog + "/RoomInviteDialog(Clone)/ScrollViewObject/WrapContents/0/ButtonObject");
			PressTop();   // invite Ren
			PressTop();   // invitation sent
			Assert.NotNull(Player.Game.Find(Invite + "/_InviteCancelButtonRootObject"));
			Assert.Contains(Player.Game.Server.Db.Invites, i => i.From == aoi && i.To == ren && i.RoomId == roomId);
			Assert.Empty(Home.Exceptions);

			As("b");
			Login("Ren");
			const string List = Dialog + "/RoomInviteReceiveDialog(Clone)/ScrollViewObject/WrapContents";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/InviteIcon") != null, 10f));
			Click(Home.Page + "/InviteIcon");
			Assert.Equal("Aoi", Home.Text(List + "/0/FriendName"));
			Assert.NotNull(Player.Game.Find(List + "/0/EmblemTex").GetComponent<UITexture>().mainTexture);
			Assert.Null(Player.Game.Find(List + "/1/FriendName"));
			Assert.Empty(Home.Exceptions);
			Click(List + "/0/ButtonObject");
			// Accepting stores the room id for the battle and removes the invite from the server's
			// list. The visitor slot of that room then holds the invited user.
			Assert.Equal(roomId, Wizard.Data.InviteFriendBattle.RoomId);
			Assert.Empty(Player.Game.Server.Db.Invites);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room) != null, 30f));   // Ren joins Aoi's room
			Assert.Equal(ren, Player.Game.Server.Api.Lobby.Rooms[roomId].Visitor);
		}

		[Fact]
		public void BattlePointRewardsAndTournamentSignUpDoTheirRoundTrips()
		{
			Home.Open("Aoi");
			var period = new Wizard.Scripts.Network.Task.TotalBpReward.PeriodInfoTask();
			period.SetParameter();
			Assert.Equal(1, Call(period));
			// The open period's id is read from the first call's answer and reused by both receive
			// calls.
			int id = Wizard.Data.TotalBpPeriodInfo.data.period.id;
			Assert.Equal(1, id);
			var receive = new Wizard.Scripts.Network.Task.TotalBpReward.ReceiveTask();
			receive.SetParameter(id, 1);
			// Tier 1 is refused with no points. After 600 points it pays 100. ReceiveAll then
			// returns a single reward, the ticket for 500, because 1000 is not reached.
			Assert.NotEqual(1, Call(receive));   // 100 battle points needed
			AddBattlePoints(600);
			receive = new Wizard.Scripts.Network.Task.TotalBpReward.ReceiveTask();
			receive.SetParameter(id, 1);
			Assert.Equal(1, Call(receive));
			Assert.Equal(100, Wizard.Data.TotalBpRewardReceiveResult.rewards.Single().num);
			var all = new Wizard.Scripts.Network.Task.TotalBpReward.ReceiveAllTask();
			all.SetParameter(id);
			Assert.Equal(1, Call(all));
			Assert.Equal(Wizard.Item.Id.Ticket, Wizard.Data.TotalBpRewardReceiveResult.rewards.Single().item.id);   // the 500 point reward; 1000 not reached

			var signUp = new Wizard.TournamentSignupTask();
			// The wrong code is refused first. The second call with the other code must then
			// succeed on a new task object.
			signUp.SetParameter("local-cup", "wrong");
			Assert.NotEqual(1, Call(signUp));
			signUp = new Wizard.TournamentSignupTask();
			signUp.SetParameter("local-cup", "cup2016");
			Assert.Equal(1, Call(signUp));
			// After sign-up, the certification's viewer id must still match the player's id.
			Assert.Equal(Wizard.PlayerStaticData.UserViewerID, Cute.Certification.ViewerId);
			Assert.Empty(Home.Exceptions);
		}
	}
}
