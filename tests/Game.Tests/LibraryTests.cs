// The library calls, each on known values: checksums and random numbers, text helpers, small utilities, the SQLite
// master path, the API and result-code tables, the Fl toolkit's parameters and the battle recovery records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cute;
using MELVEFEN.Main;
using UnityEngine;
using UnityEngine.StandIn;
using Wizard;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// No game is booted here. Each test gets its own data folder, and Runtime is reset both before
	/// and after the test.
	/// </summary>
	public class LibraryTests : IDisposable
	{
		readonly string data = Path.Combine(Path.GetTempPath(), "library-tests-" + Guid.NewGuid().ToString("N"));

		public LibraryTests()
		{
			// The folder is created up front because the XML and SQLite tests write files straight
			// into it.
			Directory.CreateDirectory(data);
			Runtime.DataFolder = data;
			Runtime.Reset();
		}

		public void Dispose()
		{
			Runtime.Reset();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		/// <summary>
		/// An empty component, used only as a coroutine host for TimeData and AsyncJob.
		/// </summary>
		class Host : MonoBehaviour { }

		[Fact]
		public void Crc32AndXorShiftGiveTheStandardValues()
		{
			byte[] digits = Encoding.ASCII.GetBytes("123456789");
			// This is the well-known CRC-32 check value for the ASCII string 123456789.
			Assert.Equal(0xCBF43926u, Crc32.Calc(digits));
			// The length argument limits the checksum to the first 8 bytes, "12345678".
			Assert.Equal(0x9AE0DAAFu, Crc32.Calc(digits, 8));
			Assert.Equal(0u, Crc32.Calc(new byte[0]));
			// An int is four bytes, lowest first: "1234" "5678".
			Assert.Equal(0x9AE0DAAFu, Crc32.Calc(new[] { 0x34333231, 0x38373635 }));
			// A length longer than the array throws instead of being clamped.
			Assert.Throws<IndexOutOfRangeException>(() => Crc32.Calc(digits, 10));

			var random = new XorShift128Random(123456789);
			// From a fixed seed, successive Next calls must give this fixed sequence.
			Assert.Equal(new uint[] { 3701687786u, 458299110u, 2500872618u }, new[] { random.Next(), random.Next(), random.Next() });
			Assert.Equal(88677267u, new XorShift128Random(1).Next());
		}

		[Fact]
		public void Base64strEncodesInTheNamedEncodingAndRoundTrips()
		{
			// In UTF-8, あ is three bytes, which encode to four Base64 characters.
			Assert.Equal("44GC", new Base64str("utf-8").Encode("あ"));
			// In UTF-16 it is two bytes, lowest first, as .NET's "utf-16" encoding writes them.
			Assert.Equal("QjA=", new Base64str("utf-16").Encode("あ"));
			Assert.Equal("あいう", new Base64str("utf-16").Decode(new Base64str("utf-16").Encode("あいう")));
			// Input that is not valid Base64 throws instead of decoding to something partial.
			Assert.Throws<FormatException>(() => new Base64str("utf-8").Decode("not base64!"));
		}

		[Fact]
		public void TextHelpersPickParticlesCheckFontRangeAndReadRubyMarkup()
		{
			HungleManager hungle = HungleManager.Instance;
			// Each marker becomes a particle chosen by the word before it: @b after 책 gives 은, @c
			// after 사과 gives 를, @d after 길 gives 과, and @a after the digit 3 gives 가.
			Assert.Equal("책은 사과를 길과 3가", hungle.replaceJosi("책@b 사과@c 길@d 3@a"));
			// A marker with nothing before it, an unknown letter such as @z, and a lone trailing @
			// are all left as they are.
			Assert.Equal("@a x@z 끝@", hungle.replaceJosi("@a x@z 끝@"));
			Assert.Equal("", hungle.replaceJosi(""));

			// Printable ASCII passes, including the space, comma and tilde, and so does an empty
			// string. An accented letter or a tab fails.
			Assert.True(Wizard.Font.IsSupported_TsukuAOldMin("Hello, World ~"));
			Assert.True(Wizard.Font.IsSupported_TsukuAOldMin(""));
			Assert.False(Wizard.Font.IsSupported_TsukuAOldMin("café"));
			Assert.False(Wizard.Font.IsSupported_TsukuAOldMin("a\tb"));

			int index = 0, sub = 0;
			bool bold = false, italic = false, underline = false, strike = false, ignoreColor = false;
			var colors = new BetterList<Color>();
			// "[b]" is three characters, so the index moves to 3 and bold is turned on.
			Assert.True(RubyText.ParseSymbol("[b]x", ref index, colors, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor));
			Assert.Equal(3, index);
			Assert.True(bold);
			index = 0;
			// The closing tag turns bold back off.
			Assert.True(RubyText.ParseSymbol("[/b]", ref index, colors, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor));
			Assert.False(bold);
			// Outside a ruby pass the reading is skipped: the index lands on the base text.
			index = 0;
			Assert.True(RubyText.ParseSymbol("[rub<かん>]漢[/rub]", ref index, colors, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor));
			// "[rub<かん>]" is nine characters, so index 9 is the base character 漢. The sub counter
			// stays at 0.
			Assert.Equal(9, index);
			Assert.Equal(0, sub);
			index = 0;
			// An unknown tag is not consumed: the call returns false and the index stays at 0.
			Assert.False(RubyText.ParseSymbol("[x]", ref index, colors, false, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor));
			Assert.Equal(0, index);
		}

		[Fact]
		public void TimeDataCountsDownOnTheServersClock()
		{
			var host = new GameObject("Host").AddComponent<Host>();
			var time = new TimeData();
			long server = TimeUtil.ToUnixTime(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc));
			time.Set(server);
			Runtime.Run(3.5f);
			// After 3.5 seconds of run time the clock reads 3 seconds later, so the half second is
			// dropped.
			Assert.Equal(server + 3, TimeUtil.ToUnixTime(time.GetNowTime()));

			var seen = new List<TimeUtil.TimeLeftParam>();
			// The callback fires once straight away, before any time runs, so seen[0] can be read
			// at once.
			IEnumerator first = time.StartTimeLeft(host, server + 3 + 90061, 0, p => seen.Add(p));
			Assert.Equal(90061, seen[0].totalSeconds);
			// The 90061 seconds split as 86400 + 3600 + 60 + 1, which is 1 day, 1 hour, 1 minute
			// and 1 second.
			Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { seen[0].days, seen[0].hours, seen[0].minutes, seen[0].seconds });
			host.StopCoroutine(first);
			seen.Clear();
			// The clock now reads about 3.5 seconds past the server time, so this end is about 1.5
			// seconds away.
			time.StartTimeLeft(host, server + 5, 1, p => seen.Add(p));
			Runtime.Run(3f);
			Assert.True(seen.Last().isEnd);
			Assert.Equal(0, seen.Last().totalSeconds);
			int calls = seen.Count;
			Runtime.Run(1f);
			// The extra second adds no calls, so the countdown stops reporting once it has
			// reported its end.
			Assert.Equal(calls, seen.Count);
		}

		/// <summary>
		/// A public class with public fields, written and read back by XmlUtil below.
		/// </summary>
		public class Settings
		{
			public string Name;
			public int[] Values;
		}

		[Fact]
		public void XmlUtilWritesAndReadsBackAndRefusesADocumentType()
		{
			string file = Path.Combine(data, "settings.xml");
			XmlUtil.Seialize(file, new Settings { Name = "Aoi", Values = new[] { 1, 2 } });
			XmlUtil.Seialize(file, new Settings { Name = "Ren", Values = new[] { 3 } });
			Settings read = XmlUtil.Deserialize<Settings>(file);
			Assert.Equal("Ren", read.Name);
			// Only the second, one-element array comes back, so a shorter write replaces the
			// longer file entirely.
			Assert.Equal(new[] { 3 }, read.Values);

			// This document declares a document type with an internal entity, which is expected to
			// make reading throw.
			File.WriteAllText(file, "<?xml version=\"1.0\"?><!DOCTYPE Settings [<!ENTITY e \"x\">]><Settings><Name>&e;</Name></Settings>");
			Assert.ThrowsAny<InvalidOperationException>(() => XmlUtil.Deserialize<Settings>(file));
			Assert.Throws<FileNotFoundException>(() => XmlUtil.Deserialize<Settings>(Path.Combine(data, "none.xml")));
		}

		[Fact]
		public void ParallelAndAsyncJobsRunTheirWorkAndCancelQueuedJobs()
		{
			int ran = 0;
			ParallelJob job = ParallelJob.Dispatch(() => ran++);
			// The job runs on another thread, so completion is polled instead of being run in
			// frames.
			Assert.True(SpinWaitUntil(() => job.isDone));
			Assert.Equal(1, ran);
			ParallelJob failing = ParallelJob.Dispatch(() => { throw new InvalidOperationException("job"); });
			System.Threading.Thread.Sleep(200);
			// A job whose work throws is still not done 200 milliseconds later.
			Assert.False(failing.isDone);

			var host = new GameObject("Host").AddComponent<Host>();
			var log = new List<string>();
			var async = new AsyncJob(host, 1);
			async.Add(Steps(log, "first", 3));
			async.Add(() => log.Add("second"));
			async.Start();
			Runtime.Run(1f);
			// The enumerator's three steps run one per frame, and the plain action runs after
			// them, all within one second.
			Assert.Equal(new[] { "first0", "first1", "first2", "second" }, log);

			log.Clear();
			// The second delegate runs only if the job is cancelled before it starts.
			async.Add(() => log.Add("queued"), () => log.Add("queued cancelled"));
			async.Add(() => log.Add("plain"));
			async.Cancel();
			async.Add(() => log.Add("after"));
			Runtime.Run(1f);
			// Cancel runs the queued job's cancel delegate and drops the plain job without a
			// trace. The job added after Cancel still runs, without another Start.
			Assert.Equal(new[] { "queued cancelled", "after" }, log);
		}

		static IEnumerator Steps(List<string> log, string name, int count)
		{
			// Logs one entry and then yields, so each step takes its own frame.
			for (int i = 0; i < count; i++) { log.Add(name + i); yield return null; }
		}

		static bool SpinWaitUntil(Func<bool> done)
		{
			// Polls up to 200 times, 10 milliseconds apart, about two seconds in all, then checks
			// one last time.
			for (int i = 0; i < 200 && !done(); i++) System.Threading.Thread.Sleep(10);
			return done();
		}

		[Fact]
		public void LoadQueueRunsGroupsInOrderReplacesByIdAndPauses()
		{
			var queue = new LoadQueue();
			var log = new List<string>();
			LoadQueue.Callback start = id => log.Add("start " + id), end = id => log.Add("end " + id);
			queue.AddToLast("a", new List<string> { "", null }, start, end);
			queue.AddToLast("b", null, start, end);
			queue.AddToFirst("c", null, start, end);
			// Re-adding id "a" replaces the first "a" and moves it to the end. The order goes
			// c,a,b and becomes c,b,a.
			queue.AddToLast("a", null, start, end);
			queue.AddToLast("d", null, start, end);
			Assert.True(queue.Remove("d"));
			// A second removal of the same id finds nothing and returns false.
			Assert.False(queue.Remove("d"));
			queue.Start();
			// Start runs the whole queue inside the call, so the log is complete as soon as it
			// returns.
			Assert.Equal(new[] { "start c", "end c", "start b", "end b", "start a", "end a" }, log);
			Assert.True(queue.IsEmpty());

			log.Clear();
			// Pausing from inside x's start still lets x end, but y waits for the next Start.
			queue.AddToLast("x", null, id => { log.Add("start x"); queue.Pause(); }, end);
			queue.AddToLast("y", null, start, end);
			queue.Start();
			Assert.Equal(new[] { "start x", "end x" }, log);
			Assert.False(queue.IsEmpty());
			Assert.False(queue.IsChangingPause());
			queue.Start();
			Assert.Equal(new[] { "start x", "end x", "start y", "end y" }, log);
			Assert.True(queue.IsEmpty());
		}

		[Fact]
		public void PermutationAndKeyAndValueTable()
		{
			var orders = new Permutation().Enumerate(new List<int> { 1, 2, 3 }).Select(a => string.Join("", a)).ToList();
			// All 3! = 6 orderings come out, in ascending order.
			Assert.Equal(new[] { "123", "132", "213", "231", "312", "321" }, orders);
			// An empty list still yields one permutation, the empty one.
			Assert.Single(new Permutation().Enumerate(new List<int>()));

			var table = new EffectTable();
			var list = new List<EffectPair> { new EffectPair("fire", new Material(Shader.Find("x"))), new EffectPair("ice", null) };
			// The list is a non-public field of the base table, so it is set by reflection.
			typeof(Serialize.TableBase<string, Material, EffectPair>).GetField("list", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(table, list);
			Dictionary<string, Material> dict = table.GetTable();
			// The keys come out in the order of the list.
			Assert.Equal(new[] { "fire", "ice" }, dict.Keys);
			Assert.Same(list[0].Value, dict["fire"]);
			list.Add(new EffectPair("wind", null));
			Assert.Same(dict, table.GetTable());
			// The dictionary is built once and cached. Items added to the list later are not seen,
			// and the same instance is returned.
			Assert.False(table.GetTable().ContainsKey("wind"));

			var duplicate = new EffectTable();
			typeof(Serialize.TableBase<string, Material, EffectPair>).GetField("list", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(duplicate, new List<EffectPair> { new EffectPair("a", null), new EffectPair("a", null) });
			// Duplicate keys make the build throw when the table is first asked for.
			Assert.Throws<ArgumentException>(() => duplicate.GetTable());
		}

		[Fact]
		public void MasterDatabaseReadsRowsFromAnSqliteFileAndCachesHitsAndMisses()
		{
			string file = Path.Combine(data, "master_rank.bytes");
			// SQLitePCL needs its native provider initialised before any raw call.
			SQLitePCL.Batteries_V2.Init();
			SQLitePCL.sqlite3 db;
			SQLitePCL.raw.sqlite3_open(file, out db);
			SQLitePCL.raw.sqlite3_exec(db, "CREATE TABLE rank_data (rank_id INTEGER PRIMARY KEY, tier_id INTEGER, rank_name TEXT, next_bp INTEGER, accumulate_bp INTEGER, base_add_bp INTEGER, base_drop_bp INTEGER, streak_bonus_pt INTEGER, win_bonus REAL, lose_bonus REAL, max_win_bonus INTEGER, max_lose_bonus INTEGER);" +
				"INSERT INTO rank_data VALUES (1, 1, 'Beginner 0', 50, 0, 100, 0, 20, 1.5, 0.5, 300, 0), (2, 1, 'Beginner 1', 300, 50, 100, 10, 20, 1.25, 0.75, 300, 50);");
			SQLitePCL.raw.sqlite3_close_v2(db);

			var master = new MasterRankDatabase(file);
			MasterRankData.RankData second = master.masterRankData.Get(2);
			Assert.Equal("Beginner 1", (string)second.rank_name);
			Assert.Equal(300, (int)second.next_bp);
			Assert.Equal(0.75, (double)second.lose_bonus);
			Assert.Same(second, master.masterRankData.Get(2));
			Assert.Null(master.masterRankData.Get(9));
			// Only rows 2 and 9 were asked for, yet the dictionary holds both rows, 1 and 2, and
			// no entry for 9.
			Assert.Equal(new[] { 1, 2 }, master.masterRankData.dictionary.Keys.OrderBy(k => k));
			master.Unload();
			// After Unload, rows can still be read, and a second Unload does not throw.
			Assert.Equal("Beginner 0", (string)master.masterRankData.Get(1).rank_name);
			master.Unload();
		}

		[Fact]
		public void ApiNetworkAndErrorDialogTables()
		{
			Assert.Equal("load/index", ApiType.ApiList[ApiType.Type.Load]);
			Assert.Equal("tournament/signup", ApiType.ApiList[ApiType.Type.TournamentSignup]);
			// Every API path in the table is distinct.
			Assert.Equal(ApiType.ApiList.Count, ApiType.ApiList.Values.Distinct().Count());
			Assert.False(ApiType.ApiList.ContainsKey(ApiType.Type.SignUp));

			Assert.True(NetworkDefine.IsCloseOnlyDialogError(1553));
			Assert.True(NetworkDefine.IsCloseOnlyDialogError(207));
			Assert.False(NetworkDefine.IsCloseOnlyDialogError(9999));
			Assert.Equal(2243, (int)NetworkDefine.MAINTENANCE_TYPE.PRACTICE_DRAGON_HARD_MAINTENANCE);

			// SystemText is created and initialised before the error table is initialised.
			Wizard.Data.SystemText = new SystemText();
			Wizard.Data.SystemText.Initialize();
			Wizard.ErrorDialog.Dialog.Initialize();
			Wizard.ErrorDialog.Data row = Wizard.ErrorDialog.Dialog.FindData(204);
			Assert.Equal("Not Enough Currency", row.Title);
			Assert.Equal("Error_0204", row.BodyId);
			Assert.False(row.IsDisplayContact);
			Assert.Equal(Wizard.ErrorDialog.Data.ButtonType.OK, row.MainButton);
			// Looking up the number 204 and the text "0204" returns the same row.
			Assert.Same(row, Wizard.ErrorDialog.Dialog.FindData("0204"));
			Wizard.ErrorDialog.Data timeout = Wizard.ErrorDialog.Dialog.FindData(Wizard.ErrorDialog.Data._TIMEOUT);
			Assert.Equal(Wizard.ErrorDialog.Data.ButtonType.リトライ, timeout.MainButton);
			Assert.Equal(Wizard.ErrorDialog.Data.ButtonType.タイトルへ戻る, timeout.SubButton);
			Assert.True(timeout.IsDisplayContact);
			// An unknown code such as 8888 falls back to the row for DEFAULT_ID.
			Assert.Same(Wizard.ErrorDialog.Dialog.FindData(Wizard.ErrorDialog.Data.DEFAULT_ID), Wizard.ErrorDialog.Dialog.FindData(8888));
			// The ID "7" is padded to four digits in BodyId. Substring(6) skips the six characters
			// of "Error_" and leaves "0007".
			Assert.Equal("0007", new Wizard.ErrorDialog.Data("7", "-", "-", "0", "1", "0").BodyId.Substring(6));
			// A field that is not a number makes the constructor throw FormatException.
			Assert.Throws<FormatException>(() => new Wizard.ErrorDialog.Data("7", "-", "-", "yes", "1", "0"));
		}

		[Fact]
		public void FlKeysInterpolateAndCollisionsTakeTheRootsSize()
		{
			var root = new GameObject("Root").AddComponent<FlRoot>();
			var motion = new FlMotion(root.gameObject, new FlMotionParameter(), root);
			var keys = new FlKeyParameter { KeyList = new List<Vector2> { new Vector2(0f, 10f), new Vector2(10f, 30f), new Vector2(20f, 0f) } };
			int index = 0;
			motion._fixObjectTime = 5f;
			// The key count is still 0, so the default value passed in, 7, comes back unchanged.
			Assert.Equal(7f, keys.GetValue(7f, motion, ref index));
			keys._keyCount = 3;
			// At time 5, halfway between (0,10) and (10,30), the value is 10 + 0.5 × 20 = 20.
			Assert.Equal(20f, keys.GetValue(7f, motion, ref index));
			motion._fixObjectTime = 15f;
			Assert.Equal(15f, keys.GetValue(7f, motion, ref index));
			// At time 15, halfway between (10,30) and (20,0), the value is 30 − 15 = 15, and the
			// index is left on that segment's first key, 1.
			Assert.Equal(1, index);
			motion._fixObjectTime = 25f;
			// Past the last key, the last value, 0, holds.
			Assert.Equal(0f, keys.GetValue(7f, motion, ref index));
			motion._fixObjectTime = -1f;
			Assert.Equal(10f, keys.GetValue(7f, motion, ref index));
			// Before the first key, the first value, 10, holds and the index goes back to 0.
			Assert.Equal(0, index);

			var box = new GameObject("Box");
			new FlCollisionParameter { CollisionType = FlCollisionTypes.Square, Scale = 0.5f, Offset = new Vector3(1f, 2f, 3f) }.CreateHierarchy(root, box);
			// With Scale 0.5 the box is 50 by 50 and 0.01 deep, and Offset becomes its center.
			Assert.Equal(new Vector3(50f, 50f, 0.01f), box.GetComponent<BoxCollider>().size);
			Assert.Equal(new Vector3(1f, 2f, 3f), box.GetComponent<BoxCollider>().center);
			var circle = new GameObject("Circle");
			new FlCollisionParameter { CollisionType = FlCollisionTypes.Circle2D, Scale = 0.5f, Offset = new Vector3(1f, 2f, 3f) }.CreateHierarchy(root, circle);
			// The circle's radius is 25, half the box's width, and the 2D offset keeps only x and
			// y.
			Assert.Equal(25f, circle.GetComponent<CircleCollider2D>().radius);
			Assert.Equal(new Vector2(1f, 2f), circle.GetComponent<CircleCollider2D>().offset);
		}

		[Fact]
		public void RecoveryRecordIsFoundReadAndDeleted()
		{
			string folder = Wizard.Battle.Recovery.OperationRecorder.RecordDirectoryPath;
			// The record folder is created first, because the recorder writes its files into it.
			Directory.CreateDirectory(folder);
			Assert.False(Wizard.Battle.Recovery.RecoveryRecoerdManager.IsExistsRecoveryFile());
			// With no record present, the battle type read back is NONE.
			Assert.Equal(DataMgr.BattleType.NONE, Wizard.Battle.Recovery.RecoveryRecoerdManager.GetRecoveryBattleType());

			new Wizard.Battle.Recovery.OperationRecorder(folder + Wizard.Battle.Recovery.RecoveryRecoerdManager.DEFAULT_RECOVERY_SINGLE_FILE_NAME).RecordBattleType(DataMgr.BattleType.PRACTICE);
			Assert.True(Wizard.Battle.Recovery.RecoveryRecoerdManager.IsExistsSingleRecoveryFile());
			Assert.False(Wizard.Battle.Recovery.RecoveryRecoerdManager.IsExistsNetworkRecoveryFile());
			Assert.Equal(DataMgr.BattleType.PRACTICE, Wizard.Battle.Recovery.RecoveryRecoerdManager.GetRecoveryBattleType());

			// The network record is read first when both exist.
			new Wizard.Battle.Recovery.OperationRecorder(folder + Wizard.Battle.Recovery.RecoveryRecoerdManager.DEFAULT_RECOVERY_NETWORK_FILE_NAME).RecordBattleType(DataMgr.BattleType.RANKBATTLE);
			Assert.Equal(DataMgr.BattleType.RANKBATTLE, Wizard.Battle.Recovery.RecoveryRecoerdManager.GetRecoveryBattleType());

			Wizard.Battle.Recovery.RecoveryRecoerdManager.DeleteRecoveryFile();
			// A single delete call removes both the network and the single records.
			Assert.False(Wizard.Battle.Recovery.RecoveryRecoerdManager.IsExistsRecoveryFile());
		}
	}
}
