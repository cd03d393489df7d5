/*
 * Records a battle's setup and each player action into a recovery JSON file, and offers static
 * helpers to detect, classify and delete such files. SetupRecording must run first: it creates the
 * OperationRecorder, writes the battle type, seed, background, classes, skins and both decks, then
 * hooks recorder methods onto battle events so later actions are written as they happen. For
 * network battles it also writes the connection info once and rewrites it whenever the network
 * sequence number updates. The card info classes are built from parsed JSON entries, and
 * NullRecoveryRecordManager fills the same interface with empty methods.
 */
namespace Wizard.Battle.Recovery
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using Wizard.AutoTest;
	using Wizard.RoomMatch;
	using LitJson;

	public class HandCardInfo : CardInfoBase
	{
		public int? Cost { get; private set; }
		public int? ChargeCount { get; private set; }

		public HandCardInfo(JsonData jsonData, bool useDefaultCardValue)
			: base(jsonData)
		{
			Cost = jsonData.ToIntOrNull("cost");
			ChargeCount = jsonData.ToIntOrNull("chage_count");

			// When useDefaultCardValue is false, a missing charge count stays null; when true it
			// becomes 0, while Cost stays null either way.
			if (!useDefaultCardValue) return;

			ChargeCount = ChargeCount ?? 0;
		}
	}

	public class DeckCardInfo : CardInfoBase
	{
		public DeckCardInfo(JsonData jsonData)
			: base(jsonData)
		{
			// とりあえずCardInfoBaseの項目だけで判別できるので、
			// 文字列比較の分解析数減らすのでここでは解析しない
		}
	}

	public class CemeteryCardInfo : CardInfoBase
	{
		public CemeteryCardInfo(JsonData jsonData)
			: base(jsonData)
		{
			// とりあえずCardInfoBaseの項目だけで判別できるので、
			// 文字列比較の分解析数減らすのでここでは解析しない
		}
	}

	/// <summary>
	/// リカバリーファイルを扱う
	/// </summary>
	public class RecoveryRecoerdManager : IRecoveryRecordManager
	{
		/// <summary>
		/// Stays null until SetupRecording runs, so RecordSkillTarget depends on that call coming
		/// first.
		/// </summary>
		OperationRecorder _recorder;
		/// <summary>
		/// Kept so RecoerdNetworkInfo can tell room battles apart on every later sequence update.
		/// </summary>
		DataMgr.BattleType _battleType;

		readonly string _recoveryFilePath;
		public RecoveryRecoerdManager(string filePath)
		{
			_recoveryFilePath = filePath;
		}

		/// <summary>
		/// The static helpers build paths by plain concatenation of RecordDirectoryPath and these
		/// names, independent of the path given to the constructor.
		/// </summary>
		public static readonly string DEFAULT_RECOVERY_SINGLE_FILE_NAME = "recovery_single.json";
		public static readonly string DEFAULT_RECOVERY_NETWORK_FILE_NAME = "recovery_network.json";

		public void RecordSkillTarget(IEnumerable<BattleCardBase> targetCards)
		{
			_recorder.RecordSkillTargets(targetCards);
		}


		/// <summary>
		/// 記録開始
		/// </summary>
		public void SetupRecording(BattleMgrBase battleMgr, DataMgr.BattleType battleType, int randomSeed, int backGroundId)
		{
			// リプレイファイル、ネットワークのリプレイファイルの出力先フォルダを作成しています
			Directory.CreateDirectory(OperationRecorder.RecordDirectoryPath);

			_battleType = battleType;
			// The recorder writes to the constructor's path, so the caller decides whether this
			// match uses the single or the network file.
			_recorder = new OperationRecorder(_recoveryFilePath);
			_recorder.RecordBattleType(battleType);
			_recorder.RecordRandomSeed(randomSeed);
			_recorder.RecordBackGroundId(backGroundId);

			var dataMgr = GameMgr.GetIns().GetDataMgrIns();

			var playerClass = (int)dataMgr.GetAllClassPrm(dataMgr.GetClassId()).GetClassCharaClanType();
			var enemyclass = (int)dataMgr.GetAllClassPrm(dataMgr.GetEnemyClassId()).GetClassCharaClanType();

			_recorder.RecordClass("player", playerClass);
			_recorder.RecordClass("enemy", enemyclass);

			_recorder.RecordSkin("player", dataMgr.GetSkinId());
			_recorder.RecordSkin("enemy", dataMgr.GetEnemySkinId());

			// The 'p' and 'e' characters are passed alongside each side's deck so the two decks'
			// entries are kept apart.
			_recorder.RecordDeck("player", 'p', dataMgr.GetCurrentDeckData());
			_recorder.RecordDeck("enemy", 'e', dataMgr.GetCurrentEnemyDeckData());

			// For a network type without a RealTimeNetworkBattle, neither network info nor an AI
			// level is recorded.
			if (DataMgr.IsNetworkBattleType(battleType))
			{
				if (ToolboxGame.RealTimeNetworkBattle != null)
				{
					// Writes the current info at once, then the next line registers the same
					// method to rewrite it on each sequence number update.
					this.RecoerdNetworkInfo();
					this.SetupNetworkInfoRecord();
				}
			}
			else
			{
				_recorder.RecordEnemyAILevel(dataMgr.m_EnemyAILevel);
			}

			// Once attached, each event passes its data straight to the recorder, so every
			// opening, mulligan, play, attack, evolve and turn end lands in the file in the order
			// it occurs.
			battleMgr.OnStartOpening += _recorder.RecordStartTurnIsPlayer;
			battleMgr.BattlePlayer.OnMulliganEnd += _recorder.RecordPlayerMulliganReplaceCards;
			battleMgr.BattleEnemy.OnMulliganEnd += _recorder.RecordEnemyMulliganReplaceCards;
			battleMgr.OperateMgr.OnSetCardSuccess += _recorder.RecordPlay;
			battleMgr.OperateMgr.OnBattleCardSelect += _recorder.RecordSelectTarget;
			battleMgr.OperateMgr.OnAttack += _recorder.RecordAttack;
			battleMgr.OperateMgr.OnEvolveSuccess += _recorder.RecordEvolve;
			battleMgr.OperateMgr.OnTurnEnd += _recorder.RecordTurnEnd;
		}

		public void SetupNetworkInfoRecord()
		{
			ToolboxGame.RealTimeNetworkBattle.SetUpdateSequenceNumberEvent(this.RecoerdNetworkInfo);
		}
		

		/// <summary>
		/// 情報を出力中
		/// </summary>
		void RecoerdNetworkInfo()
		{
			string hashCode; int playerID; int sequenceNumber; int watingCounter;
			ToolboxGame.RealTimeNetworkBattle.GetRecoveryInfo(out hashCode, out playerID, out sequenceNumber, out watingCounter);

			var vOpponentInfo = ToolboxGame.RealTimeNetworkBattle.CreateOpponentInfoRecordJson();

			#region RoomBattle関連の情報
			// Non-room battles record these defaults: room id -1, empty name and country, and zero
			// emblem, degree and rank.
			var roomid = -1;
			var isOwner = false;
			var oppoName = string.Empty;
			var emblem = 0;
			var degree = 0;
			var country = string.Empty;
			var oppoRank = 0;
			if (_battleType == DataMgr.BattleType.ROOMBATTLE)
			{
				roomid = RoomUI.Room.RoomID;
				isOwner = RoomUI.Room.IsOwner;
				oppoName = RoomUI.Room.OppoCtrl.Target.Name;
				emblem = RoomUI.Room.OppoCtrl.Target.Emblem;
				degree = RoomUI.Room.OppoCtrl.Target.Degree;
				country = RoomUI.Room.OppoCtrl.Target.Country;
				oppoRank = RoomUI.Room.OppoCtrl.Target.Rank;
			}
			#endregion

			_recorder.RecordNetworkInfo(hashCode, playerID, sequenceNumber, watingCounter, vOpponentInfo,
				roomid, isOwner, oppoName, emblem, degree, country, oppoRank);
		}

		/// <summary>
		/// リカバリーファイルが存在するかどうかの確認
		/// </summary>
		public static bool IsExistsRecoveryFile()
		{
			if (IsExistsNetworkRecoveryFile()) return true;
			if (IsExistsSingleRecoveryFile()) return true;
			return false;
		}

		/// <summary>
		/// リカバリーファイルが存在するかどうかの確認
		/// </summary>
		public static bool IsExistsNetworkRecoveryFile()
		{
			return File.Exists(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_NETWORK_FILE_NAME);
		}

		/// <summary>
		/// リカバリーファイルが存在するかどうかの確認
		/// </summary>
		public static bool IsExistsSingleRecoveryFile()
		{
			return File.Exists(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_SINGLE_FILE_NAME);
		}

		/// <summary>
		/// リカバリーファイルのバトルタイプを取得
		/// </summary>
		public static DataMgr.BattleType GetRecoveryBattleType()
		{
			JsonData jsonData;
			// The network file takes precedence, so if both files exist the single file's battle
			// type is never read.
			if (IsExistsNetworkRecoveryFile())
			{
				jsonData = RecoveryOperationInfo.ReadRecoveryFile(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_NETWORK_FILE_NAME);
			}
			else if (IsExistsSingleRecoveryFile())
			{
				jsonData = RecoveryOperationInfo.ReadRecoveryFile(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_SINGLE_FILE_NAME);
			}
			else
			{
				return DataMgr.BattleType.NONE;
			}
			// If "battle_type" is absent, the fallback 100 is cast to BattleType as it stands.
			return (DataMgr.BattleType)jsonData.ToIntOrDefault("battle_type", 100);
		}

		/// <summary>
		/// リカバリーファイルを削除
		/// </summary>
		public static void DeleteRecoveryFile()
		{
			// Each file is checked and deleted on its own, so both are removed when both exist.
			if (IsExistsNetworkRecoveryFile()) File.Delete(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_NETWORK_FILE_NAME);
			if (IsExistsSingleRecoveryFile()) File.Delete(OperationRecorder.RecordDirectoryPath + DEFAULT_RECOVERY_SINGLE_FILE_NAME);
		}
	}

	/// <summary>
	/// Both methods do nothing, so code holding this implementation records nothing and never
	/// touches the file system.
	/// </summary>
	public class NullRecoveryRecordManager : IRecoveryRecordManager
	{
		public void SetupRecording(BattleMgrBase battleMgr, DataMgr.BattleType battleType, int randomSeed, int backGroundId){}
		public void RecordSkillTarget(IEnumerable<BattleCardBase> targetCards){}
	}
};
