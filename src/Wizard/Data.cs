/*
 * The game's store of server answers: one static holder per answer (Data.Load.data, Data.MyPage,
 * Data.FriendInfo, ...), filled by the tasks' Parse and read by the screens, plus the text table and
 * the master data. Initialize empties the store (boot and language change).
 */
using TaskData = Wizard.Scripts.Network.Data.TaskData;

namespace Wizard
{
	/// <summary>
	/// Every field is public, static and writable, and none has an initializer, so all of them are
	/// null until Initialize runs.
	/// </summary>
	public static class Data
	{
		/// <summary>
		/// The player's data from load/index (LoadTask); a class so `using static Wizard.Data.Load` reaches it.
		/// </summary>
		public static class Load
		{
			/// <summary>
			/// Initialize sets this to null rather than to an empty object, so it stays null until
			/// the load answer is parsed into it.
			/// </summary>
			public static LoadDetail data;
		}

		/// <summary>
		/// The text lookups in ClassCharaPrm.GetNameText and ClassCharacterMasterData go through
		/// this field, so they read whatever table it holds at the time of the call.
		/// </summary>
		public static SystemText SystemText;
		/// <summary>
		/// CardMaster compares Master.CardList by reference, so replacing Master rebuilds the card
		/// cache on the next lookup if the new CardList is a different list object.
		/// </summary>
		public static Master Master;

		/// <summary>
		/// global:: binds these field types to the global namespace, so a type of the same name
		/// under Wizard cannot be picked instead.
		/// </summary>
		public static global::MyPage MyPage;
		public static global::UserConfig UserConfig;
		public static global::UserTutorial UserTutorial;
		public static global::QuestInfo QuestInfo;
		public static global::QuestStart QuestStart;
		public static global::QuestFinish QuestFinish;
		public static global::FriendInfo FriendInfo;
		public static global::SendFriendApplyInfo SendFriendApplyInfo;
		public static global::ReceiveFriendApplyInfo ReceiveFriendApplyInfo;
		public static global::SearchUserInfo SearchUserInfo;
		public static global::PlayedTogetherInfo PlayedTogetherInfo;
		public static global::InviteFriendBattle InviteFriendBattle;
		public static global::MailTop MailTop;
		public static global::ReadMail ReadMail;
		public static global::MissionInfo MissionInfo;
		public static global::PackInfo PackInfo;
		public static global::PackOpen PackOpen;
		public static global::ArenaActiveList ArenaActiveList;
		/// <summary>
		/// The field name differs from its type, DoMatchingData, which matters when searching for
		/// uses.
		/// </summary>
		public static global::DoMatchingData DoMatchingDetail;
		public static global::RankMatchFinish RankMatchFinish;
		public static global::FreeMatchFinish FreeMatchFinish;
		public static global::PracticeInfo PracticeInfo;
		public static global::PracticeFinish PracticeFinish;
		public static global::RoomBattleMatching RoomBattleMatching;
		public static global::RoomMatchFinish RoomMatchFinish;
		public static global::RoomTwoPickInfo RoomTwoPickInfo;
		public static global::ReplayInfo ReplayInfo;
		/// <summary>
		/// The holder for ReplayDetail is named ReplayBattleInfo, not after its type.
		/// </summary>
		public static global::ReplayDetail ReplayBattleInfo;
		/// <summary>
		/// With no global:: this name is looked up from the Wizard namespace outward.
		/// </summary>
		public static EmptyDeckInfo EmptyDeckInfo;
		public static global::DeckBuilder.GenerateDeckCode GenerateDeckCode;
		public static global::DeckBuilder.GetDeckDataFromCode DeckDataFromDeckCode;
		public static TaskData.ItemAcquireHistoryInfo ItemAcquireHistoryInfo;
		public static TaskData.BuildDeckPurchase.BuildDeckPurchaseInfo BuildDeckPurchaseInfo;
		public static TaskData.SleevePurchase.SleevePurchaseInfo SleevePurchaseInfo;
		public static TaskData.TotalBpReward.PeriodInfo TotalBpPeriodInfo;
		public static TaskData.TotalBpReward.ReceiveResult TotalBpRewardReceiveResult;
		public static TaskData.Arena.TwoPick.Entry TwoPickEntry;
		public static TaskData.Arena.TwoPick.Finish TwoPickFinish;
		public static TaskData.Arena.TwoPickInfo TwoPickInfo;
		public static TaskData.MonthlyRanking.MyMasterPointHistories MyMasterPointHistories;
		/// <summary>
		/// Four fields share the MonthlyRanking type; Initialize gives each its own instance, so
		/// filling one ranking leaves the others as they were.
		/// </summary>
		public static TaskData.MonthlyRanking.MonthlyRanking MasterPointInfo;
		public static TaskData.MonthlyRanking.MonthlyRanking TwoPickWinInfo;
		public static TaskData.MonthlyRanking.MonthlyRanking RankMatchClassWinInfo;
		public static TaskData.MonthlyRanking.MonthlyRanking RankMatchTotalWinInfo;
		public static TaskData.Ranking.Ranking BattlePointInfo;
		/// <summary>
		/// This name is looked up from Wizard, the same root as the TaskData alias, so it reaches
		/// Wizard.Scripts.Network.Data.
		/// </summary>
		public static Scripts.Network.Data.TableData.Ranking.RankingPeriodList RankingPeriodList;

		/// <summary>
		/// Every holder is replaced with a new empty object rather than emptied in place, so a
		/// reference a screen kept from before still points at the old data. A holder added as a
		/// field must also be created here, or it stays null, or keeps its old contents after a
		/// reset.
		/// </summary>
		public static void Initialize()
		{
			// Load.data is the one holder reset to null instead of a new object.
			Load.data = null;
			SystemText = new SystemText();
			// A new Master discards the loaded master rows; CardMaster notices this by reference
			// on its next lookup, as described above.
			Master = new Master();
			MyPage = new global::MyPage();
			UserConfig = new global::UserConfig();
			UserTutorial = new global::UserTutorial();
			QuestInfo = new global::QuestInfo();
			QuestStart = new global::QuestStart();
			QuestFinish = new global::QuestFinish();
			FriendInfo = new global::FriendInfo();
			SendFriendApplyInfo = new global::SendFriendApplyInfo();
			ReceiveFriendApplyInfo = new global::ReceiveFriendApplyInfo();
			SearchUserInfo = new global::SearchUserInfo();
			PlayedTogetherInfo = new global::PlayedTogetherInfo();
			InviteFriendBattle = new global::InviteFriendBattle();
			MailTop = new global::MailTop();
			ReadMail = new global::ReadMail();
			MissionInfo = new global::MissionInfo();
			PackInfo = new global::PackInfo();
			PackOpen = new global::PackOpen();
			ArenaActiveList = new global::ArenaActiveList();
			DoMatchingDetail = new global::DoMatchingData();
			RankMatchFinish = new global::RankMatchFinish();
			FreeMatchFinish = new global::FreeMatchFinish();
			PracticeInfo = new global::PracticeInfo();
			PracticeFinish = new global::PracticeFinish();
			RoomBattleMatching = new global::RoomBattleMatching();
			RoomMatchFinish = new global::RoomMatchFinish();
			RoomTwoPickInfo = new global::RoomTwoPickInfo();
			ReplayInfo = new global::ReplayInfo();
			ReplayBattleInfo = new global::ReplayDetail();
			EmptyDeckInfo = new EmptyDeckInfo();
			GenerateDeckCode = new global::DeckBuilder.GenerateDeckCode();
			DeckDataFromDeckCode = new global::DeckBuilder.GetDeckDataFromCode();
			ItemAcquireHistoryInfo = new TaskData.ItemAcquireHistoryInfo();
			BuildDeckPurchaseInfo = new TaskData.BuildDeckPurchase.BuildDeckPurchaseInfo();
			SleevePurchaseInfo = new TaskData.SleevePurchase.SleevePurchaseInfo();
			TotalBpPeriodInfo = new TaskData.TotalBpReward.PeriodInfo();
			TotalBpRewardReceiveResult = new TaskData.TotalBpReward.ReceiveResult();
			TwoPickEntry = new TaskData.Arena.TwoPick.Entry();
			TwoPickFinish = new TaskData.Arena.TwoPick.Finish();
			TwoPickInfo = new TaskData.Arena.TwoPickInfo();
			MyMasterPointHistories = new TaskData.MonthlyRanking.MyMasterPointHistories();
			MasterPointInfo = new TaskData.MonthlyRanking.MonthlyRanking();
			TwoPickWinInfo = new TaskData.MonthlyRanking.MonthlyRanking();
			RankMatchClassWinInfo = new TaskData.MonthlyRanking.MonthlyRanking();
			RankMatchTotalWinInfo = new TaskData.MonthlyRanking.MonthlyRanking();
			BattlePointInfo = new TaskData.Ranking.Ranking();
			RankingPeriodList = new Scripts.Network.Data.TableData.Ranking.RankingPeriodList();
		}
	}
}
