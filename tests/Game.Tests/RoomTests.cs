// Private rooms: created, entered by id (a friend request sent from it), kicked, left and closed; the room battle to its result and back to the room; the 2Pick room's draft.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RoomTests : GameTest
	{
		const string Room = Home.Camera + "/Room";

		/// <summary>The owner creates a room from the home page's Free menu; its id shows in the room view.</summary>
		static int CreateRoom()
		{
			Home.Open();
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Free");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuFree/Room");
			Player.Game.Click(Home.Page + "/MenuFree/Info/CreateButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_labelRoomID") != null && Home.Text(Room + "/m_labelRoomID") != "", 30f));
			return int.Parse(Home.Text(Room + "/m_labelRoomID"));
		}

		[Fact]
		public void RoomCreatedEnteredByIdAndKicked()
		{
			int roomId = CreateRoom();
			Assert.Equal(Wizard.PlayerStaticData.UserViewerID, Player.Game.Server.Api.Lobby.Rooms[roomId].Owner);
			Assert.Null(Player.Game.Find(Room + "/_FrinedAddButton"));   // no guest yet to ask

			// a guest enters by the id and says so on the relay: the owner's room shows the guest
			var b = new Opponent();
			Assert.Equal(0, Convert.ToInt32(Opponent.Data(b.Call("open_room_battle/enter_room", ("room_id", roomId)))["result_reason"]));
			b.Emit("RoomEntry", 3, ("isFriend", 0));
			string guest = Player.Game.Server.Db.Get(b.ViewerId).Name;
			Assert.True(Runtime.RunUntil(() => Wizard.RoomMatch.RoomUI.Room.OppoCtrl.Target.ViewerId == b.ViewerId, 30f));
			Assert.Equal(guest, Wizard.RoomMatch.RoomUI.Room.OppoCtrl.Target.Name);
			Assert.Equal("Aoi", Convert.ToString(((System.Collections.Generic.Dictionary<string, object>)Opponent.Data(b.Call("open_room_battle/enter_room", ("room_id", roomId)))["oppo_info"])["userName"]));

			// the owner kicks the guest (its button, confirmed): the stand-in drops the visitor, the owner's view hides the guest, and the guest is told on the relay
			Home.Click(Room + "/_kickButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => b.Got("Kick") != null, 30f));
			Assert.Null(Player.Game.Find(Room + "/m_enemyInfo/m_name"));
			Assert.Equal(0, Player.Game.Server.Api.Lobby.Rooms[roomId].Visitor);
			b.Close();
			Assert.Empty(Home.Exceptions);
		}
	
		/// <summary>A room with a guest, both decks picked and both ready: the relay starts the battle, the room's matching pairs
		/// the two, the battle loads on both sides.</summary>
		static Opponent StartRoomBattle()
		{
			int roomId = CreateRoom();
			var b = new Opponent();
			b.Call("account/update_name", ("name", "Ren"));
			b.Call("open_room_battle/enter_room", ("room_id", roomId));
			b.Emit("RoomEntry", 3, ("isFriend", 0));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_enemyInfo/m_name") != null && Home.Text(Room + "/m_enemyInfo/m_name") == "Ren", 30f));
			Home.Click(Room + "/m_btnDeckSelect");
			Home.Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Home.Click(Home.Dialog + "/button1");
			Home.Click(Room + "/m_btnReady");
			b.Call("open_room_battle/set_deck", ("deck_no", 91));
			b.Emit("SetupComplete", 3);
			Assert.True(Runtime.RunUntil(() => b.Got("BattleStart") != null && Player.Game.Server.Api.Lobby.ByViewer.ContainsKey(Wizard.PlayerStaticData.UserViewerID), 30f), string.Join("\n", Home.Exceptions));
			b.Emit("InitBattle", 2);
			Assert.Equal(2, Convert.ToInt32(Opponent.Data(b.Call("open_room_battle/do_matching", ("deck_no", 91)))["matching_state"]));
			b.Emit("Matched", 2, ("isOwner", 0));
			Assert.True(Runtime.RunUntil(() => b.Got("Matched") != null && GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId() == 1, 30f), string.Join("\n", Home.Exceptions));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is NetworkBattleMgr && BattleMgrBase.GetIns().m_SBattleLoad != null && BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd, 30f));
			b.Emit("Loaded", 2);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "Loaded") >= 2, 30f));
			b.Emit("Alive", 2);
			b.Call("open_room_battle/finish_load");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns().GetState() != BattleMgrBase.STATE_TYPE.LOADING, 30f), string.Join("\n", Home.Exceptions));
			return b;
		}

		[Fact]
		public void RoomBattleEndsBackInTheRoom()
		{
			var b = StartRoomBattle();
			var mgr = (NetworkBattleMgr)BattleMgrBase.GetIns();
			var room = Player.Game.Server.Api.Lobby.RoomOf(b.ViewerId);
			// the guest retires: the owner wins and reports it (open_room_battle/finish); the result shows, then the room again
			b.Emit("Retire", 1);
			Assert.True(Runtime.RunUntil(() => mgr.GetbattleFinishStatus() == (int)TaskManager.BattleFinishStatus.Retire_Win, 30f), string.Join("\n", Home.Exceptions));
			Assert.True(Runtime.RunUntil(() => room.Wins.ContainsKey(Wizard.PlayerStaticData.UserViewerID), 30f));
			var result = Player.Game.Find(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/BattleResultNew").GetComponent<BattleResultNewControl>();
			Assert.True(Runtime.RunUntil(() => result.TitleWin.gameObject.activeInHierarchy, 30f));
			Assert.True(Runtime.RunUntil(() => UIManager.GetInstance().IsCurrentScene(UIManager.ViewScene.Room) && Player.Game.Find(Room + "/m_labelRoomID") != null, 60f), string.Join("\n", Home.Exceptions));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_enemyInfo/m_name") != null && Home.Text(Room + "/m_enemyInfo/m_name") == "Ren", 30f));

			// the owner leaves by the top bar's back button and confirms: the room is closed and the guest told
			Home.Click(Room + "/TopBar(Clone)/BackButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			Assert.False(Player.Game.Server.Api.Lobby.Rooms.ContainsKey(room.Id));
			Assert.True(Runtime.RunUntil(() => b.Got("Release") != null, 30f), string.Join(",", b.Received.Select(m => m["uri"].GetString())));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Home → Free → Room → Join: the room id typed on the keypad and sent.</summary>
		static void TypeRoomId(int roomId)
		{
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Free");
			Home.Click(Home.Page + "/MenuFree/Room");
			Home.Click(Home.Page + "/MenuFree/Info/JoinButton");
			foreach (char d in roomId.ToString()) Player.Game.Click(Home.Dialog + "/RoomIdInput(Clone)/" + d);
			Home.Click(Home.Dialog + "/button1");
		}

		[Fact]
		public void RoomEnteredByIdOnTheKeypadAndLeft()
		{
			// the other user owns a room; this one types its id on the Free menu's room keypad and enters
			Home.Open();
			var b = new Opponent();
			b.Call("account/update_name", ("name", "Ren"));
			int roomId = Convert.ToInt32(Opponent.Data(b.Call("open_room_battle/create_room"))["room_id"]);
			b.Emit("InitRoom", 3);
			TypeRoomId(roomId);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_labelRoomID") != null && Home.Text(Room + "/m_labelRoomID") == roomId.ToString("00000"), 30f));
			Assert.Equal(Wizard.PlayerStaticData.UserViewerID, Player.Game.Server.Api.Lobby.Rooms[roomId].Visitor);
			Assert.True(Runtime.RunUntil(() => Home.Text(Room + "/m_enemyInfo/m_name") == "Ren", 30f));
			Assert.True(Runtime.RunUntil(() => b.Got("RoomEntry") != null, 30f));

			// the guest's friend request button (they are not friends) and its Send: the stand-in holds the request to the owner
			Home.Click(Room + "/_FrinedAddButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Db.Applies.Any(a => a.From == Wizard.PlayerStaticData.UserViewerID && a.To == b.ViewerId), 30f));
			Home.Click(Home.Dialog + "/button1");

			// the guest leaves by the top bar's back button: the room stays the owner's, without a visitor, and the owner is told
			Home.Click(Room + "/TopBar(Clone)/BackButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			Assert.Equal(0, Player.Game.Server.Api.Lobby.Rooms[roomId].Visitor);
			Assert.True(Runtime.RunUntil(() => b.Got("Leave") != null, 30f));
			Assert.Null(Wizard.RoomMatch.RoomUI.Room);
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		const string Error = "_Game/SystemLayer/DialogClose(Clone)";

		[Fact]
		public void RoomEntryRefusedForAnUnknownIdOrAFullRoom()
		{
			Home.Open();
			var lobby = Player.Game.Server.Api.Lobby;
			// no room has this id: the server's error shows and the user stays on the home page
			int unknown = Enumerable.Range(10000, 90000).First(id => !lobby.Rooms.ContainsKey(id));
			TypeRoomId(unknown);
			Assert.True(Home.Reach(Error + "/DetailMsg"));
			Assert.Null(Player.Game.Find(Room));
			Assert.Null(lobby.RoomOf(Wizard.PlayerStaticData.UserViewerID));
			Home.Click(Error + "/button1");

			// a room with an owner and a guest already: the same
			var owner = new Opponent();
			int roomId = Convert.ToInt32(Opponent.Data(owner.Call("open_room_battle/create_room"))["room_id"]);
			var guest = new Opponent();
			guest.Call("open_room_battle/enter_room", ("room_id", roomId));
			Player.Game.Click(Home.Page + "/MenuFree/Info/JoinButton");
			Runtime.Run(1f);
			foreach (char d in roomId.ToString()) Player.Game.Click(Home.Dialog + "/RoomIdInput(Clone)/" + d);
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Error + "/DetailMsg"));
			Assert.Null(Player.Game.Find(Room));
			Assert.Equal(guest.ViewerId, lobby.Rooms[roomId].Visitor);
			owner.Close();
			guest.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void TwoPickRoomDraftsTheDeckThenStartsTheBattle()
		{
			// the other user owns a 2Pick room and invites this one, a friend; at the next start the home page shows the
			// invitation, and accepting it enters the room
			Home.Open();
			int me = Wizard.PlayerStaticData.UserViewerID;
			var b = new Opponent();
			var server = Player.Game.Server;
			b.Call("account/update_name", ("name", "Ren"));
			lock (server.Db.Sync) { server.Db.Get(me).Friends.Add(b.ViewerId); server.Db.Get(b.ViewerId).Friends.Add(me); }
			int roomId = Convert.ToInt32(Opponent.Data(b.Call("open_room_battle/create_room", ("room_type", 2)))["room_id"]);
			b.Call("invite/invite_friend", ("friend_viewer_id", me), ("room_id", roomId), ("room_type", 2));
			b.Emit("InitRoom", 3);
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Home.Camera + "/Title"));
			Player.Game.Click(Home.Camera + "/Title/TapToStartButton");
			Home.Click(Home.Page + "/InviteIcon");
			Home.Click(Home.Dialog + "/RoomInviteReceiveDialog(Clone)/ScrollViewObject/WrapContents/0/ButtonObject");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Room + "/m_enemyInfo/m_name") != null && Home.Text(Room + "/m_enemyInfo/m_name") == "Ren", 30f));
			Assert.Equal(Wizard.RoomMatch.RoomConnectController.eRule.TwoPick, Wizard.RoomMatch.RoomUI.Room.Rule);
			Assert.Empty(Home.Exceptions);

			// the deck button starts the draft: a class out of the three offered, then fifteen pairs of cards
			Home.Click(Room + "/m_btnDeckSelect");
			const string Draft = Room + "/TwoPick";
			Home.Click(Draft + "/ClassSelect(Clone)/ClassObj0");
			Runtime.Run(2f);
			var draft = server.Api.Lobby.Rooms[roomId].Drafts[me];
			Assert.Equal(0, draft.SelectedClass);
			Home.Click(Draft + "/ClassSelect(Clone)/ChoiceBaseObject/DecideButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Draft + "/CardSelect(Clone)/SelectBtn0") != null, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal(draft.Class1, draft.SelectedClass);
			for (int i = 0; i < 15; i++) {
				Assert.True(Home.Reach(Draft + "/CardSelect(Clone)/SelectBtn" + i % 2), "pick " + i + string.Join("\n", Home.Exceptions));
				Home.Click(Draft + "/CardSelect(Clone)/SelectBtn" + i % 2);
				Assert.True(Runtime.RunUntil(() => draft.Cards.Count == 2 * (i + 1), 30f));
			}
			// the drafted deck is the room's deck: the user is ready, and the battle starts with it
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Draft + "/CardSelect(Clone)") == null, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal(draft.Cards.OrderBy(c => c), GameMgr.GetIns().GetDataMgrIns().GetCurrentDeckData().OrderBy(c => c));
			Home.Click(Room + "/m_btnReady");
			b.Call("open_room_battle/set_deck", ("deck_no", 91));
			b.Emit("SetupComplete", 3);
			Assert.True(Runtime.RunUntil(() => b.Got("BattleStart") != null && server.Api.Lobby.ByViewer.ContainsKey(me), 30f), string.Join("\n", Home.Exceptions));
			b.Emit("InitBattle", 2);
			b.Call("open_room_battle/do_matching", ("deck_no", 91));
			b.Emit("Matched", 2, ("isOwner", 1));
			Assert.True(Runtime.RunUntil(() => b.Got("Matched") != null && GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId() == 1, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal(draft.SelectedClass, server.Api.Lobby.ByViewer[me].Of(me).ClassId);
			Assert.Equal(draft.SelectedClass, GameMgr.GetIns().GetDataMgrIns().GetClassId());
			b.Close();
			Assert.Empty(Home.Exceptions);
		}
	}
}
