/*
 * Loads the game's master tables, grouped under names such as "master_card", into public
 * properties of one MonoBehaviour, and releases them again. SetupMasterGroup picks a source for
 * each group. When asset bundles are in use, GetMasterAssetFileName reports which packaged file
 * exists, and the code either opens a database object on a ".bytes" file's local path or parses
 * each table's CSV from a ".bdb" byte asset or a text asset; without asset bundles it always
 * parses text assets through ResourcesManager. Only database objects opened from ".bytes" files
 * are recorded in _databases, and only those are released by UnloadDatabases and
 * ForceResetDatabases, which OnDestroy also calls. A group's properties stay null until
 * SetupMasterGroup has run for that group.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Cute;
using Toolbox = Cute.Toolbox;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// Holds one property per master table. The setters are private, and every assignment in this
	/// class happens inside SetupMasterGroup, so running it again for a group replaces that group's
	/// table objects. In the ".bytes" branch the properties are assigned before the database is
	/// registered, so they are replaced even if that registration then fails.
	/// </summary>
	public class MasterDataManager : SingletonMonoBehaviour<MasterDataManager>
	{
		#region Constant
        // master/csv/**/*.csv
		private const string CSVPATH_AI_AI_COMMON = "Master/ai/ai_common";
		/// <summary>
		/// Each path is a resource path without an extension, one per table. Only the ".bdb" and
		/// text-asset branches of SetupMasterGroup read these paths. The ".bytes" branch takes its
		/// tables from a database object instead, so renaming a constant changes only the CSV-based
		/// loads.
		/// </summary>
		private const string CSVPATH_AI_AI_DECK_ELF_NEXUS = "Master/ai/ai_deck_elf_Nexus";
		private const string CSVPATH_AI_AI_DECK_ELF_WEAK = "Master/ai/ai_deck_elf_Weak";
		private const string CSVPATH_AI_AI_DECK_WITCH_WEAK = "Master/ai/ai_deck_witch_Weak";
		private const string CSVPATH_AI_AI_DECK_ROYAL_WEAK = "Master/ai/ai_deck_royal_Weak";
		private const string CSVPATH_AI_AI_DECK_DRAGON_WEAK = "Master/ai/ai_deck_dragon_Weak";
		private const string CSVPATH_AI_AI_DECK_NECROMANCE_WEAK = "Master/ai/ai_deck_necromance_Weak";
		private const string CSVPATH_AI_AI_DECK_VAMPIRE_WEAK = "Master/ai/ai_deck_vampire_Weak";
		private const string CSVPATH_AI_AI_DECK_CRERIC_WEAK = "Master/ai/ai_deck_creric_Weak";
		/// <summary>
		/// The middle tier repeats the seven names of the weak tier in the same order, each with
		/// its own CSV path and its own table class.
		/// </summary>
		private const string CSVPATH_AI_AI_DECK_ELF_MIDDLE = "Master/ai/ai_deck_elf_Middle";
		private const string CSVPATH_AI_AI_DECK_WITCH_MIDDLE = "Master/ai/ai_deck_witch_Middle";
		private const string CSVPATH_AI_AI_DECK_ROYAL_MIDDLE = "Master/ai/ai_deck_royal_Middle";
		private const string CSVPATH_AI_AI_DECK_DRAGON_MIDDLE = "Master/ai/ai_deck_dragon_Middle";
		private const string CSVPATH_AI_AI_DECK_NECROMANCE_MIDDLE = "Master/ai/ai_deck_necromance_Middle";
		private const string CSVPATH_AI_AI_DECK_VAMPIRE_MIDDLE = "Master/ai/ai_deck_vampire_Middle";
		private const string CSVPATH_AI_AI_DECK_CRERIC_MIDDLE = "Master/ai/ai_deck_creric_Middle";
		/// <summary>
		/// The strong tier again has seven entries, one per name used in the weak and middle tiers.
		/// </summary>
		private const string CSVPATH_AI_AI_DECK_ELF_STRONG = "Master/ai/ai_deck_elf_Strong";
		private const string CSVPATH_AI_AI_DECK_WITCH_STRONG = "Master/ai/ai_deck_witch_Strong";
		private const string CSVPATH_AI_AI_DECK_ROYAL_STRONG = "Master/ai/ai_deck_royal_Strong";
		private const string CSVPATH_AI_AI_DECK_DRAGON_STRONG = "Master/ai/ai_deck_dragon_Strong";
		private const string CSVPATH_AI_AI_DECK_NECROMANCE_STRONG = "Master/ai/ai_deck_necromance_Strong";
		private const string CSVPATH_AI_AI_DECK_VAMPIRE_STRONG = "Master/ai/ai_deck_vampire_Strong";
		private const string CSVPATH_AI_AI_DECK_CRERIC_STRONG = "Master/ai/ai_deck_creric_Strong";
		/// <summary>
		/// The most-strong tier has only four paths (royal, witch, dragon, vampire), which makes 27
		/// AI paths in all with the common and nexus entries.
		/// </summary>
		private const string CSVPATH_AI_AI_DECK_ROYAL_MOST_STRONG = "Master/ai/ai_deck_royal_Most_Strong";
		private const string CSVPATH_AI_AI_DECK_WITCH_MOST_STRONG = "Master/ai/ai_deck_witch_Most_Strong";
		private const string CSVPATH_AI_AI_DECK_DRAGON_MOST_STRONG = "Master/ai/ai_deck_dragon_Most_Strong";
		private const string CSVPATH_AI_AI_DECK_VAMPIRE_MOST_STRONG = "Master/ai/ai_deck_vampire_Most_Strong";
		/// <summary>
		/// The card group has a single table. Its path is the only input when the table is built
		/// from CSV.
		/// </summary>
		private const string CSVPATH_CARD_CARD_MASTER = "Master/card/card_master";
		/// <summary>
		/// The chara group has two tables, and both are always loaded together in the same branch.
		/// </summary>
		private const string CSVPATH_CHARA_CLASS_CHARA_MASTER = "Master/chara/class_chara_master";
		private const string CSVPATH_CHARA_EMOTEMASTER = "Master/chara/emotemaster";
		/// <summary>
		/// The deck group has two tables, default and enemy, which are loaded side by side.
		/// </summary>
		private const string CSVPATH_DECK_DEFAULT_DECK = "Master/deck/default_deck";
		private const string CSVPATH_DECK_ENEMY_DECK = "Master/deck/enemy_deck";
		private const string CSVPATH_DEGREE_DEGREE_DATA = "Master/degree/degree_data";
		private const string CSVPATH_EMBLEM_EMBLEM_DATA = "Master/emblem/emblem_data";
		/// <summary>
		/// The etc group has two tables, firsttips and country data.
		/// </summary>
		private const string CSVPATH_ETC_FIRSTTIPS = "Master/etc/firsttips";
		private const string CSVPATH_ETC_COUNTRY_DATA = "Master/etc/country_data";
		/// <summary>
		/// From here each group has exactly one table, so its case in SetupMasterGroup assigns one
		/// property.
		/// </summary>
		private const string CSVPATH_GACHA_GACHA_DATA = "Master/gacha/gacha_data";
		private const string CSVPATH_RANK_RANK_DATA = "Master/rank/rank_data";
		private const string CSVPATH_SHOP_SHOP = "Master/shop/shop";
		private const string CSVPATH_SLEEVE_SLEEVE_MASTER = "Master/sleeve/sleeve_master";
		private const string CSVPATH_STORY_STORY_MASTER = "Master/story/story_master";
		private const string CSVPATH_TUTORIAL_TUTORIAL_MASTER = "Master/tutorial/tutorial_master";
		#endregion

		#region Variable
		//=====================================
		// マスターデータマネージャが保持しているデータベースのリスト
		//=====================================
		private Dictionary<string, AbstractMasterDatabase>		_databases = new Dictionary<string, AbstractMasterDatabase>();

		//=====================================
		// カテゴリナンバー保存用
		//=====================================
		private static Dictionary<string,int>					cno;
		#endregion

		//=====================================
		// MasterAiData
		//=====================================
		public MasterAiCommon               masterAiCommon                           { get; private set; }
		/// <summary>
		/// These properties belong to the "master_ai" group. Together with masterAiCommon there are
		/// 27 of them, and every branch of that case assigns all of them at once, so after setup
		/// none is left from an earlier load.
		/// </summary>
		public MasterAiDeckElfNexus         masterAiDeckElfNexus                     { get; private set; }
		public MasterAiDeckElfWeak          masterAiDeckElfWeak                      { get; private set; }
		public MasterAiDeckWitchWeak        masterAiDeckWitchWeak                    { get; private set; }
		public MasterAiDeckRoyalWeak        masterAiDeckRoyalWeak                    { get; private set; }
		public MasterAiDeckDragonWeak       masterAiDeckDragonWeak                   { get; private set; }
		public MasterAiDeckNecromanceWeak   masterAiDeckNecromanceWeak               { get; private set; }
		public MasterAiDeckVampireWeak      masterAiDeckVampireWeak                  { get; private set; }
		public MasterAiDeckCrericWeak       masterAiDeckCrericWeak                   { get; private set; }
		/// <summary>
		/// The middle-tier properties line up one to one with the middle-tier CSV constants.
		/// </summary>
		public MasterAiDeckElfMiddle        masterAiDeckElfMiddle                    { get; private set; }
		public MasterAiDeckWitchMiddle      masterAiDeckWitchMiddle                  { get; private set; }
		public MasterAiDeckRoyalMiddle      masterAiDeckRoyalMiddle                  { get; private set; }
		public MasterAiDeckDragonMiddle     masterAiDeckDragonMiddle                 { get; private set; }
		public MasterAiDeckNecromanceMiddle masterAiDeckNecromanceMiddle             { get; private set; }
		public MasterAiDeckVampireMiddle    masterAiDeckVampireMiddle                { get; private set; }
		public MasterAiDeckCrericMiddle     masterAiDeckCrericMiddle                 { get; private set; }
		/// <summary>
		/// The strong-tier properties match the strong-tier constants in count and order.
		/// </summary>
		public MasterAiDeckElfStrong        masterAiDeckElfStrong                    { get; private set; }
		public MasterAiDeckWitchStrong      masterAiDeckWitchStrong                  { get; private set; }
		public MasterAiDeckRoyalStrong      masterAiDeckRoyalStrong                  { get; private set; }
		public MasterAiDeckDragonStrong     masterAiDeckDragonStrong                 { get; private set; }
		public MasterAiDeckNecromanceStrong masterAiDeckNecromanceStrong             { get; private set; }
		public MasterAiDeckVampireStrong    masterAiDeckVampireStrong                { get; private set; }
		public MasterAiDeckCrericStrong     masterAiDeckCrericStrong                 { get; private set; }
		/// <summary>
		/// Only four most-strong properties exist, matching the four most-strong paths and the four
		/// fields copied from MasterAiDatabase.
		/// </summary>
		public MasterAiDeckRoyalMostStrong  masterAiDeckRoyalMostStrong              { get; private set; }
		public MasterAiDeckWitchMostStrong  masterAiDeckWitchMostStrong              { get; private set; }
		public MasterAiDeckDragonMostStrong masterAiDeckDragonMostStrong             { get; private set; }
		public MasterAiDeckVampireMostStrong masterAiDeckVampireMostStrong           { get; private set; }

		//=====================================
		// MasterCardData
		//=====================================
		public MasterCardMaster				masterCardMaster						{ get; private set; }

		//=====================================
		// MasterCharaData
		//=====================================
		public MasterClassCharaMaster       masterClassCharaMaster                  { get; private set; }
		/// <summary>
		/// This is the second table of the "master_chara" group. It is filled in the same step as
		/// masterClassCharaMaster, so the two always come from the same source.
		/// </summary>
		public MasterEmotemaster			masterEmotemaster						{ get; private set; }

		//=====================================
		// MasterDeckData
		//=====================================
		public MasterDefaultDeck            masterDefaultDeck                       { get; private set; }
		/// <summary>
		/// This is filled together with masterDefaultDeck whenever the "master_deck" group is set
		/// up.
		/// </summary>
		public MasterEnemyDeck              masterEnemyDeck                         { get; private set; }

		//=====================================
		// MasterDegreeData
		//=====================================
		public MasterDegreeData              masterDegreeData                       { get; private set; }

		//=====================================
		// MasterEmblemData
		//=====================================
		public MasterEmblemData              masterEmblemData                       { get; private set; }

		//=====================================
		// MasterEtcData
		//=====================================
		public MasterFirsttips               masterFirsttips                        { get; private set; }
		/// <summary>
		/// This is filled in the same branch as masterFirsttips when "master_etc" is set up.
		/// Neither of them is set on its own.
		/// </summary>
		public MasterCountryData				masterCountryData						{ get; private set; }

		//=====================================
		// MasterGachaData
		//=====================================
		public MasterGachaData				masterGachaData							{ get; private set; }

		//=====================================
		// MasterRankData
		//=====================================
		public MasterRankData               masterRankData                          { get; private set; }

		//=====================================
		// MasterShopData
		//=====================================
		public MasterShop                   masterShop                              { get; private set; }

		//=====================================
		// MasterSleeveData
		//=====================================
		public MasterSleeveMaster			masterSleeveMaster						{ get; private set; }

		//=====================================
		// MasterStoryData
		//=====================================
		public MasterStoryMaster            masterStoryMaster                       { get; private set; }

		//=====================================
		// MasterTutorialData
		//=====================================
		public MasterTutorialMaster         masterTutorialMaster                    { get; private set; }


		//=====================================
		// 破棄時の設定
		//=====================================
		void OnDestroy()
		{
			// Destroying the component releases every file-backed database through the same path
			// as a manual reset and empties the registry. Tables parsed from CSV were never
			// registered, so this step leaves them alone.
			ForceResetDatabases();
		}

		/// <summary>
		/// Gets the database asset list.
		/// </summary>
		/// <returns>The database asset list.</returns>
		protected string[] GetDatabaseAssetList()
		{
			// There are 13 names, each a group name from GetKnownMasterGroups followed by ".mdb"
			// and listed in the same order. A new array is built on every call. The ".mdb"
			// extension is not one of the extensions that GetMasterAssetFileName probes.
			return new string[]
			{
				"master_ai.mdb"
				, "master_card.mdb"
				, "master_chara.mdb"
				, "master_deck.mdb"
				, "master_degree.mdb"
				, "master_emblem.mdb"
				, "master_etc.mdb"
				, "master_gacha.mdb"
				, "master_rank.mdb"
				, "master_shop.mdb"
				, "master_sleeve.mdb"
				, "master_story.mdb"
				, "master_tutorial.mdb"
			};
		}

		/// <summary>
		/// Gets the known master groups.
		/// </summary>
		/// <returns>The known master groups.</returns>
		protected HashSet<string> GetKnownMasterGroups()
		{
			// These 13 names are exactly the case labels of SetupMasterGroup. Any other name falls
			// to the default branch, which logs an error and returns false. A new set is built on
			// every call, so a caller that changes it affects nobody else.
			return new HashSet<string>
			{
				"master_ai"
				, "master_card"
				, "master_chara"
				, "master_deck"
				, "master_degree"
				, "master_emblem"
				, "master_etc"
				, "master_gacha"
				, "master_rank"
				, "master_shop"
				, "master_sleeve"
				, "master_story"
				, "master_tutorial"
			};
		}

		/// <summary>
		/// Gets the name of the master asset file.
		/// </summary>
		/// <returns>The master asset file name.</returns>
		protected string GetMasterAssetFileName(string groupName)
		{
			// The ".bytes" form is probed first, so it wins when several forms exist. For example,
			// "master_rank" becomes "master_rank.bytes" if that handle is found.
			string fileName = (groupName + ".bytes");
			// Only whether the handle is null matters here. The handle is dropped, and
			// SetupMasterGroup asks for it again with the same arguments.
			AssetHandle handle = AssetManager.GetAssetHandle(fileName, true);
			// A non-null handle is taken as proof that this file is available, and the name is
			// returned at once.
			if (handle != null)
			{
				return fileName;
			}

			// 旧形式との互換のため
			fileName = (groupName + ".bdb");
			// The legacy ".bdb" form is tried only when no ".bytes" handle exists. For example,
			// "master_rank" then becomes "master_rank.bdb".
			handle = AssetManager.GetAssetHandle(fileName, true);
			if (handle != null)
			{
				// This is only an informational log, not a warning or an error. Loading still goes
				// ahead from the ".bdb" source.
				Debug.Log( "DEPRECATED: legacy bdb format used with " + groupName );
				return fileName;
			}
			
			// This name is returned without any probe, whether or not such a file exists.
			// SetupMasterGroup uses the name only for its extension: anything that does not end in
			// ".bytes" or ".bdb" sends it to text-asset parsing, so the ".unity3d" name itself is
			// never opened there.
			return (groupName + ".unity3d");
		}

		/// <summary>
		/// Parses the CSV from bdb.
		/// </summary>
		/// <returns>The CSV from bdb.</returns>
		/// <param name="csvName">Csv name.</param>
		protected ArrayList ParseCsvFromBdb(string csvName)
		{
			// The parameter is a table's resource path, such as CSVPATH_CARD_CARD_MASTER, not the
			// group file name returned by GetMasterAssetFileName.
			byte[]			csvData;
			string			csvText;

			// The raw bytes come through AssetManager. If the load does not yield a byte array,
			// the as-cast gives null and Encoding.UTF8.GetString then throws
			// ArgumentNullException, so the asset has to exist in byte form.
			csvData = AssetManager.LoadObjectByte(csvName, typeof(byte[]), false) as byte[];
			// The bytes are decoded as UTF-8. GetString does not strip a byte order mark, so one
			// stored in the asset reaches ConvertCSV as a leading U+FEFF character.
			csvText = Encoding.UTF8.GetString( csvData );
			// Both parse helpers end in the same ConvertCSV call with the same flag. A table class
			// therefore receives text converted the same way, whichever source it came from.
			return Utility.ConvertCSV( csvText, true );
		}

		/// <summary>
		/// Parses the CSV from text asset.
		/// </summary>
		/// <returns>The CSV from text asset.</returns>
		/// <param name="csvName">Csv name.</param>
		protected ArrayList ParseCsvFromTextAsset(string csvName)
		{
			// This is the text-asset counterpart of ParseCsvFromBdb. The non-bundle path and the
			// ".unity3d" fallback both use it.
			UnityEngine.TextAsset		textAsset;
			string			csvText;

			// This load goes through ResourcesManager rather than AssetManager. If the result is
			// not a TextAsset, the as-cast yields null and the next line throws
			// NullReferenceException.
			textAsset = ResourcesManager.LoadObject(csvName, true, false) as UnityEngine.TextAsset;
			// For a TextAsset, ToString returns the asset's text contents, which are then parsed
			// exactly like the decoded ".bdb" bytes.
			csvText = textAsset.ToString();
			return Utility.ConvertCSV( csvText, true );
		}

		/// <summary>
		/// Setups the master group.
		/// </summary>
		/// <returns><c>true</c>, if master group was setuped, <c>false</c> otherwise.</returns>
		/// <param name="groupName">Group name.</param>
		protected bool SetupMasterGroup(string groupName)
		{
			// The result reports only whether the group name was recognised. Failures inside a
			// known case surface as exceptions from the loaders or from Dictionary.Add, not as a
			// false return.
			bool			ret;

			// Only the default branch changes ret, so every recognised group returns true once its
			// case finishes.
			ret = true;
			// String matching in the switch is exact and case-sensitive. For example,
			// "Master_Card" does not match "master_card" and ends in the default branch.
			switch( groupName )
			{
				case "master_ai":
					// The asset-bundle check is made on every call and repeated in each case, so
					// the chosen source can differ between groups set up at different times.
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						// fileName decides among three sources: ".bytes" opens a database object,
						// ".bdb" parses per-table CSV bytes, and anything else parses per-table
						// text assets.
						fileName = GetMasterAssetFileName("master_ai");
						// Only this branch creates an object that holds the group's tables and
						// needs an explicit Unload later.
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterAiDatabase	db;

							// The probe in GetMasterAssetFileName has just returned a non-null
							// handle for this same name, and the BuildLocalPath call below, which
							// has no null check, relies on that.
							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							// The database object is built from the local file path and exposes
							// one field per table. The manager copies each field into its own
							// property, so callers never touch db directly.
							db = new MasterAiDatabase( localPath );
							// All 27 AI properties are copied in a row from the single database
							// object, so they always come from the same file.
							masterAiCommon = db.masterAiCommon;
							masterAiDeckElfNexus = db.masterAiDeckElfNexus;
							masterAiDeckElfWeak = db.masterAiDeckElfWeak;
							masterAiDeckWitchWeak = db.masterAiDeckWitchWeak;
							masterAiDeckRoyalWeak = db.masterAiDeckRoyalWeak;
							masterAiDeckDragonWeak = db.masterAiDeckDragonWeak;
							masterAiDeckNecromanceWeak = db.masterAiDeckNecromanceWeak;
							masterAiDeckVampireWeak = db.masterAiDeckVampireWeak;
							masterAiDeckCrericWeak = db.masterAiDeckCrericWeak;
							masterAiDeckElfMiddle = db.masterAiDeckElfMiddle;
							masterAiDeckWitchMiddle = db.masterAiDeckWitchMiddle;
							masterAiDeckRoyalMiddle = db.masterAiDeckRoyalMiddle;
							masterAiDeckDragonMiddle = db.masterAiDeckDragonMiddle;
							masterAiDeckNecromanceMiddle = db.masterAiDeckNecromanceMiddle;
							masterAiDeckVampireMiddle = db.masterAiDeckVampireMiddle;
							masterAiDeckCrericMiddle = db.masterAiDeckCrericMiddle;
							masterAiDeckElfStrong = db.masterAiDeckElfStrong;
							masterAiDeckWitchStrong = db.masterAiDeckWitchStrong;
							masterAiDeckRoyalStrong = db.masterAiDeckRoyalStrong;
							masterAiDeckDragonStrong = db.masterAiDeckDragonStrong;
							masterAiDeckNecromanceStrong = db.masterAiDeckNecromanceStrong;
							masterAiDeckVampireStrong = db.masterAiDeckVampireStrong;
							masterAiDeckCrericStrong = db.masterAiDeckCrericStrong;
							masterAiDeckRoyalMostStrong = db.masterAiDeckRoyalMostStrong;
							masterAiDeckWitchMostStrong = db.masterAiDeckWitchMostStrong;
							masterAiDeckDragonMostStrong = db.masterAiDeckDragonMostStrong;
							masterAiDeckVampireMostStrong = db.masterAiDeckVampireMostStrong;
							// Registering the object is what lets UnloadDatabases release it
							// later. Dictionary.Add throws ArgumentException if "master_ai" is
							// already present, so setting this group up again through this branch
							// needs ForceResetDatabases first.
							_databases.Add("master_ai", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							// In the legacy branch each table is parsed from its own CSV path
							// rather than from the group file. Nothing is added to _databases, so
							// these tables are never unloaded by this class.
							masterAiCommon = new MasterAiCommon(ParseCsvFromBdb(CSVPATH_AI_AI_COMMON));
							masterAiDeckElfNexus = new MasterAiDeckElfNexus(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ELF_NEXUS));
							masterAiDeckElfWeak = new MasterAiDeckElfWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ELF_WEAK));
							masterAiDeckWitchWeak = new MasterAiDeckWitchWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_WITCH_WEAK));
							masterAiDeckRoyalWeak = new MasterAiDeckRoyalWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ROYAL_WEAK));
							masterAiDeckDragonWeak = new MasterAiDeckDragonWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_DRAGON_WEAK));
							masterAiDeckNecromanceWeak = new MasterAiDeckNecromanceWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_NECROMANCE_WEAK));
							masterAiDeckVampireWeak = new MasterAiDeckVampireWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_VAMPIRE_WEAK));
							masterAiDeckCrericWeak = new MasterAiDeckCrericWeak(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_CRERIC_WEAK));
							masterAiDeckElfMiddle = new MasterAiDeckElfMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ELF_MIDDLE));
							masterAiDeckWitchMiddle = new MasterAiDeckWitchMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_WITCH_MIDDLE));
							masterAiDeckRoyalMiddle = new MasterAiDeckRoyalMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ROYAL_MIDDLE));
							masterAiDeckDragonMiddle = new MasterAiDeckDragonMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_DRAGON_MIDDLE));
							masterAiDeckNecromanceMiddle = new MasterAiDeckNecromanceMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_NECROMANCE_MIDDLE));
							masterAiDeckVampireMiddle = new MasterAiDeckVampireMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_VAMPIRE_MIDDLE));
							masterAiDeckCrericMiddle = new MasterAiDeckCrericMiddle(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_CRERIC_MIDDLE));
							masterAiDeckElfStrong = new MasterAiDeckElfStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ELF_STRONG));
							masterAiDeckWitchStrong = new MasterAiDeckWitchStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_WITCH_STRONG));
							masterAiDeckRoyalStrong = new MasterAiDeckRoyalStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ROYAL_STRONG));
							masterAiDeckDragonStrong = new MasterAiDeckDragonStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_DRAGON_STRONG));
							masterAiDeckNecromanceStrong = new MasterAiDeckNecromanceStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_NECROMANCE_STRONG));
							masterAiDeckVampireStrong = new MasterAiDeckVampireStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_VAMPIRE_STRONG));
							masterAiDeckCrericStrong = new MasterAiDeckCrericStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_CRERIC_STRONG));
							masterAiDeckRoyalMostStrong = new MasterAiDeckRoyalMostStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_ROYAL_MOST_STRONG));
							masterAiDeckWitchMostStrong = new MasterAiDeckWitchMostStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_WITCH_MOST_STRONG));
							masterAiDeckDragonMostStrong = new MasterAiDeckDragonMostStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_DRAGON_MOST_STRONG));
							masterAiDeckVampireMostStrong = new MasterAiDeckVampireMostStrong(ParseCsvFromBdb(CSVPATH_AI_AI_DECK_VAMPIRE_MOST_STRONG));
						}
						else
						{
							// This is the fallback for the unprobed ".unity3d" name. It reads the
							// same CSV paths as text assets, just as the non-bundle path does.
							masterAiCommon = new MasterAiCommon(ParseCsvFromTextAsset(CSVPATH_AI_AI_COMMON));
							masterAiDeckElfNexus = new MasterAiDeckElfNexus(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_NEXUS));
							masterAiDeckElfWeak = new MasterAiDeckElfWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_WEAK));
							masterAiDeckWitchWeak = new MasterAiDeckWitchWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_WEAK));
							masterAiDeckRoyalWeak = new MasterAiDeckRoyalWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_WEAK));
							masterAiDeckDragonWeak = new MasterAiDeckDragonWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_WEAK));
							masterAiDeckNecromanceWeak = new MasterAiDeckNecromanceWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_WEAK));
							masterAiDeckVampireWeak = new MasterAiDeckVampireWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_WEAK));
							masterAiDeckCrericWeak = new MasterAiDeckCrericWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_WEAK));
							masterAiDeckElfMiddle = new MasterAiDeckElfMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_MIDDLE));
							masterAiDeckWitchMiddle = new MasterAiDeckWitchMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_MIDDLE));
							masterAiDeckRoyalMiddle = new MasterAiDeckRoyalMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_MIDDLE));
							masterAiDeckDragonMiddle = new MasterAiDeckDragonMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_MIDDLE));
							masterAiDeckNecromanceMiddle = new MasterAiDeckNecromanceMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_MIDDLE));
							masterAiDeckVampireMiddle = new MasterAiDeckVampireMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_MIDDLE));
							masterAiDeckCrericMiddle = new MasterAiDeckCrericMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_MIDDLE));
							masterAiDeckElfStrong = new MasterAiDeckElfStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_STRONG));
							masterAiDeckWitchStrong = new MasterAiDeckWitchStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_STRONG));
							masterAiDeckRoyalStrong = new MasterAiDeckRoyalStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_STRONG));
							masterAiDeckDragonStrong = new MasterAiDeckDragonStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_STRONG));
							masterAiDeckNecromanceStrong = new MasterAiDeckNecromanceStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_STRONG));
							masterAiDeckVampireStrong = new MasterAiDeckVampireStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_STRONG));
							masterAiDeckCrericStrong = new MasterAiDeckCrericStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_STRONG));
							masterAiDeckRoyalMostStrong = new MasterAiDeckRoyalMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_MOST_STRONG));
							masterAiDeckWitchMostStrong = new MasterAiDeckWitchMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_MOST_STRONG));
							masterAiDeckDragonMostStrong = new MasterAiDeckDragonMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_MOST_STRONG));
							masterAiDeckVampireMostStrong = new MasterAiDeckVampireMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_MOST_STRONG));
						}
					}
					else
					{
						// Without asset bundles, text assets are the only source and
						// GetMasterAssetFileName is not consulted at all.
						masterAiCommon = new MasterAiCommon(ParseCsvFromTextAsset(CSVPATH_AI_AI_COMMON));
						masterAiDeckElfNexus = new MasterAiDeckElfNexus(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_NEXUS));
						masterAiDeckElfWeak = new MasterAiDeckElfWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_WEAK));
						masterAiDeckWitchWeak = new MasterAiDeckWitchWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_WEAK));
						masterAiDeckRoyalWeak = new MasterAiDeckRoyalWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_WEAK));
						masterAiDeckDragonWeak = new MasterAiDeckDragonWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_WEAK));
						masterAiDeckNecromanceWeak = new MasterAiDeckNecromanceWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_WEAK));
						masterAiDeckVampireWeak = new MasterAiDeckVampireWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_WEAK));
						masterAiDeckCrericWeak = new MasterAiDeckCrericWeak(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_WEAK));
						masterAiDeckElfMiddle = new MasterAiDeckElfMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_MIDDLE));
						masterAiDeckWitchMiddle = new MasterAiDeckWitchMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_MIDDLE));
						masterAiDeckRoyalMiddle = new MasterAiDeckRoyalMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_MIDDLE));
						masterAiDeckDragonMiddle = new MasterAiDeckDragonMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_MIDDLE));
						masterAiDeckNecromanceMiddle = new MasterAiDeckNecromanceMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_MIDDLE));
						masterAiDeckVampireMiddle = new MasterAiDeckVampireMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_MIDDLE));
						masterAiDeckCrericMiddle = new MasterAiDeckCrericMiddle(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_MIDDLE));
						masterAiDeckElfStrong = new MasterAiDeckElfStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ELF_STRONG));
						masterAiDeckWitchStrong = new MasterAiDeckWitchStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_STRONG));
						masterAiDeckRoyalStrong = new MasterAiDeckRoyalStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_STRONG));
						masterAiDeckDragonStrong = new MasterAiDeckDragonStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_STRONG));
						masterAiDeckNecromanceStrong = new MasterAiDeckNecromanceStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_NECROMANCE_STRONG));
						masterAiDeckVampireStrong = new MasterAiDeckVampireStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_STRONG));
						masterAiDeckCrericStrong = new MasterAiDeckCrericStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_CRERIC_STRONG));
						masterAiDeckRoyalMostStrong = new MasterAiDeckRoyalMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_ROYAL_MOST_STRONG));
						masterAiDeckWitchMostStrong = new MasterAiDeckWitchMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_WITCH_MOST_STRONG));
						masterAiDeckDragonMostStrong = new MasterAiDeckDragonMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_DRAGON_MOST_STRONG));
						masterAiDeckVampireMostStrong = new MasterAiDeckVampireMostStrong(ParseCsvFromTextAsset(CSVPATH_AI_AI_DECK_VAMPIRE_MOST_STRONG));
					}
				// Each case ends with break, so exactly one group is set up per call.
				break;
				// The card group follows the same three-way choice with a single table.
				case "master_card":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_card");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterCardDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterCardDatabase( localPath );
							masterCardMaster = db.masterCardMaster;
							// Only the ".bytes" source is registered. A repeated setup of
							// "master_card" in this branch throws on Add unless the registry was
							// cleared.
							_databases.Add("master_card", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterCardMaster = new MasterCardMaster(ParseCsvFromBdb(CSVPATH_CARD_CARD_MASTER));
						}
						else
						{
							masterCardMaster = new MasterCardMaster(ParseCsvFromTextAsset(CSVPATH_CARD_CARD_MASTER));
						}
					}
					else
					{
						masterCardMaster = new MasterCardMaster(ParseCsvFromTextAsset(CSVPATH_CARD_CARD_MASTER));
					}
				break;
				// The chara group assigns both of its tables in each branch, keeping them from the
				// same source.
				case "master_chara":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_chara");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterCharaDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterCharaDatabase( localPath );
							masterClassCharaMaster = db.masterClassCharaMaster;
							masterEmotemaster = db.masterEmotemaster;
							// This registers the chara database. Its two table properties already
							// point into it by this point.
							_databases.Add("master_chara", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterClassCharaMaster = new MasterClassCharaMaster(ParseCsvFromBdb(CSVPATH_CHARA_CLASS_CHARA_MASTER));
							masterEmotemaster = new MasterEmotemaster(ParseCsvFromBdb(CSVPATH_CHARA_EMOTEMASTER));
						}
						else
						{
							masterClassCharaMaster = new MasterClassCharaMaster(ParseCsvFromTextAsset(CSVPATH_CHARA_CLASS_CHARA_MASTER));
							masterEmotemaster = new MasterEmotemaster(ParseCsvFromTextAsset(CSVPATH_CHARA_EMOTEMASTER));
						}
					}
					else
					{
						masterClassCharaMaster = new MasterClassCharaMaster(ParseCsvFromTextAsset(CSVPATH_CHARA_CLASS_CHARA_MASTER));
						masterEmotemaster = new MasterEmotemaster(ParseCsvFromTextAsset(CSVPATH_CHARA_EMOTEMASTER));
					}
				break;
				// The deck case mirrors the chara case, with default and enemy deck tables.
				case "master_deck":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_deck");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterDeckDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterDeckDatabase( localPath );
							masterDefaultDeck = db.masterDefaultDeck;
							masterEnemyDeck = db.masterEnemyDeck;
							// The deck database joins the registry only when it came from a
							// ".bytes" file.
							_databases.Add("master_deck", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterDefaultDeck = new MasterDefaultDeck(ParseCsvFromBdb(CSVPATH_DECK_DEFAULT_DECK));
							masterEnemyDeck = new MasterEnemyDeck(ParseCsvFromBdb(CSVPATH_DECK_ENEMY_DECK));
						}
						else
						{
							masterDefaultDeck = new MasterDefaultDeck(ParseCsvFromTextAsset(CSVPATH_DECK_DEFAULT_DECK));
							masterEnemyDeck = new MasterEnemyDeck(ParseCsvFromTextAsset(CSVPATH_DECK_ENEMY_DECK));
						}
					}
					else
					{
						masterDefaultDeck = new MasterDefaultDeck(ParseCsvFromTextAsset(CSVPATH_DECK_DEFAULT_DECK));
						masterEnemyDeck = new MasterEnemyDeck(ParseCsvFromTextAsset(CSVPATH_DECK_ENEMY_DECK));
					}
				break;
				// The degree group has a single table and follows the same pattern.
				case "master_degree":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_degree");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterDegreeDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterDegreeDatabase( localPath );
							masterDegreeData = db.masterDegreeData;
							// Registering the degree database makes it subject to UnloadDatabases.
							_databases.Add("master_degree", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterDegreeData = new MasterDegreeData(ParseCsvFromBdb(CSVPATH_DEGREE_DEGREE_DATA));
						}
						else
						{
							masterDegreeData = new MasterDegreeData(ParseCsvFromTextAsset(CSVPATH_DEGREE_DEGREE_DATA));
						}
					}
					else
					{
						masterDegreeData = new MasterDegreeData(ParseCsvFromTextAsset(CSVPATH_DEGREE_DEGREE_DATA));
					}
				break;
				// The emblem group has a single table and follows the same pattern.
				case "master_emblem":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_emblem");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterEmblemDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterEmblemDatabase( localPath );
							masterEmblemData = db.masterEmblemData;
							// The emblem database joins the registry only in this branch.
							_databases.Add("master_emblem", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterEmblemData = new MasterEmblemData(ParseCsvFromBdb(CSVPATH_EMBLEM_EMBLEM_DATA));
						}
						else
						{
							masterEmblemData = new MasterEmblemData(ParseCsvFromTextAsset(CSVPATH_EMBLEM_EMBLEM_DATA));
						}
					}
					else
					{
						masterEmblemData = new MasterEmblemData(ParseCsvFromTextAsset(CSVPATH_EMBLEM_EMBLEM_DATA));
					}
				break;
				// The etc group has two tables loaded together, firsttips and country data.
				case "master_etc":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_etc");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterEtcDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterEtcDatabase( localPath );
							masterFirsttips = db.masterFirsttips;
							masterCountryData = db.masterCountryData;
							// One registry entry covers both etc tables, because they come from
							// one database object.
							_databases.Add("master_etc", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterFirsttips = new MasterFirsttips(ParseCsvFromBdb(CSVPATH_ETC_FIRSTTIPS));
							masterCountryData = new MasterCountryData(ParseCsvFromBdb(CSVPATH_ETC_COUNTRY_DATA));
						}
						else
						{
							masterFirsttips = new MasterFirsttips(ParseCsvFromTextAsset(CSVPATH_ETC_FIRSTTIPS));
							masterCountryData = new MasterCountryData(ParseCsvFromTextAsset(CSVPATH_ETC_COUNTRY_DATA));
						}
					}
					else
					{
						masterFirsttips = new MasterFirsttips(ParseCsvFromTextAsset(CSVPATH_ETC_FIRSTTIPS));
						masterCountryData = new MasterCountryData(ParseCsvFromTextAsset(CSVPATH_ETC_COUNTRY_DATA));
					}
				break;
				// The gacha group has a single table and follows the same three-way choice.
				case "master_gacha":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_gacha");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterGachaDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterGachaDatabase( localPath );
							masterGachaData = db.masterGachaData;
							// The gacha database is registered under its group name for later
							// unloading.
							_databases.Add("master_gacha", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterGachaData = new MasterGachaData(ParseCsvFromBdb(CSVPATH_GACHA_GACHA_DATA));
						}
						else
						{
							masterGachaData = new MasterGachaData(ParseCsvFromTextAsset(CSVPATH_GACHA_GACHA_DATA));
						}
					}
					else
					{
						masterGachaData = new MasterGachaData(ParseCsvFromTextAsset(CSVPATH_GACHA_GACHA_DATA));
					}
				break;
				// The rank group has a single table and follows the same pattern.
				case "master_rank":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_rank");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterRankDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterRankDatabase( localPath );
							masterRankData = db.masterRankData;
							// The rank database is registered only when loaded from ".bytes".
							_databases.Add("master_rank", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterRankData = new MasterRankData(ParseCsvFromBdb(CSVPATH_RANK_RANK_DATA));
						}
						else
						{
							masterRankData = new MasterRankData(ParseCsvFromTextAsset(CSVPATH_RANK_RANK_DATA));
						}
					}
					else
					{
						masterRankData = new MasterRankData(ParseCsvFromTextAsset(CSVPATH_RANK_RANK_DATA));
					}
				break;
				// The shop group has a single table and follows the same pattern.
				case "master_shop":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_shop");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterShopDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterShopDatabase( localPath );
							masterShop = db.masterShop;
							// The shop database joins the registry, so it is released by
							// ForceResetDatabases.
							_databases.Add("master_shop", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterShop = new MasterShop(ParseCsvFromBdb(CSVPATH_SHOP_SHOP));
						}
						else
						{
							masterShop = new MasterShop(ParseCsvFromTextAsset(CSVPATH_SHOP_SHOP));
						}
					}
					else
					{
						masterShop = new MasterShop(ParseCsvFromTextAsset(CSVPATH_SHOP_SHOP));
					}
				break;
				// The sleeve group has a single table and follows the same pattern.
				case "master_sleeve":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_sleeve");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterSleeveDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterSleeveDatabase( localPath );
							masterSleeveMaster = db.masterSleeveMaster;
							// The sleeve database is registered under "master_sleeve".
							_databases.Add("master_sleeve", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterSleeveMaster = new MasterSleeveMaster(ParseCsvFromBdb(CSVPATH_SLEEVE_SLEEVE_MASTER));
						}
						else
						{
							masterSleeveMaster = new MasterSleeveMaster(ParseCsvFromTextAsset(CSVPATH_SLEEVE_SLEEVE_MASTER));
						}
					}
					else
					{
						masterSleeveMaster = new MasterSleeveMaster(ParseCsvFromTextAsset(CSVPATH_SLEEVE_SLEEVE_MASTER));
					}
				break;
				// The story group has a single table and follows the same pattern.
				case "master_story":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_story");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterStoryDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterStoryDatabase( localPath );
							masterStoryMaster = db.masterStoryMaster;
							// The story database is registered under "master_story".
							_databases.Add("master_story", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterStoryMaster = new MasterStoryMaster(ParseCsvFromBdb(CSVPATH_STORY_STORY_MASTER));
						}
						else
						{
							masterStoryMaster = new MasterStoryMaster(ParseCsvFromTextAsset(CSVPATH_STORY_STORY_MASTER));
						}
					}
					else
					{
						masterStoryMaster = new MasterStoryMaster(ParseCsvFromTextAsset(CSVPATH_STORY_STORY_MASTER));
					}
				break;
				// The tutorial group is the last known group and follows the same three-way
				// choice.
				case "master_tutorial":
					if (ResourcesManager.IsUseAssetBundle())
					{
						string fileName;

						fileName = GetMasterAssetFileName("master_tutorial");
						if (fileName.EndsWith(".bytes"))
						{
							AssetHandle		handle;
							string			localPath;
							MasterTutorialDatabase	db;

							handle = AssetManager.GetAssetHandle( fileName, true );
							localPath = handle.BuildLocalPath();
							db = new MasterTutorialDatabase( localPath );
							masterTutorialMaster = db.masterTutorialMaster;
							// The tutorial database is registered for unloading like the other
							// ".bytes" sources.
							_databases.Add("master_tutorial", db);
						}
						else if (fileName.EndsWith(".bdb"))
						{
							masterTutorialMaster = new MasterTutorialMaster(ParseCsvFromBdb(CSVPATH_TUTORIAL_TUTORIAL_MASTER));
						}
						else
						{
							masterTutorialMaster = new MasterTutorialMaster(ParseCsvFromTextAsset(CSVPATH_TUTORIAL_TUTORIAL_MASTER));
						}
					}
					else
					{
						masterTutorialMaster = new MasterTutorialMaster(ParseCsvFromTextAsset(CSVPATH_TUTORIAL_TUTORIAL_MASTER));
					}
				break;
				// An unrecognised name is logged as an error and changes no property or registry
				// entry, so earlier tables stay as they were.
				default:
					Debug.LogError( "Unknown database group: " + groupName );
					ret = false;
				break;
			}

			// A true result means the case ran to its end without throwing.
			return ret;
		}

		/// <summary>
		/// Unloads the databases.
		/// </summary>
		public void UnloadDatabases()
		{
			// Only databases opened from ".bytes" files are in the registry, so tables parsed from
			// CSV are not affected here. Entries are not removed, so a later setup of the same
			// group through the ".bytes" branch would still collide on Add.
			foreach( var pair in _databases )
			{
				// Unload is called on each registered object in dictionary enumeration order.
				// Calling UnloadDatabases again calls Unload again on the same objects.
				pair.Value.Unload();
			}
		}


		/// <summary>
		/// Forces the reset databases.
		/// </summary>
		public void ForceResetDatabases()
		{
			// Unloading has to come first: clearing first would drop the references and skip every
			// Unload call.
			UnloadDatabases();
			// Clearing the registry lets each group be set up again without a duplicate-key
			// exception. The public properties are not reset and still point at the objects taken
			// from the unloaded databases.
			_databases.Clear();
		}
	}
}
