/*
 * Loads a CSV of quest and chapter summaries asynchronously into a lookup table keyed by quest and
 * chapter IDs. The constructor starts the asset group load, and its completion callback parses
 * each row into a Data entry before setting IsValid. GetData reads from that table, and Dispose
 * releases the loaded asset and empties the table. Callers should wait for IsValid, because the
 * table fills only after the load completes.
 */
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// シナリオ概要データ
	/// </summary>
	public class ScenarioSummary
	{
		// ========================================
		// クラス定義
		// ========================================

		/// <summary>
		/// キー
		/// </summary>
		class MyKey
		{
			public MyKey( int questId, int chapterId )
			{
				QuestId = questId;
				ChapterId = chapterId;
			}

			public int QuestId { get; private set; }
			public int ChapterId { get; private set; }
		}

		/// <summary>
		/// キー比較クラス
		/// </summary>
		class MyKeyComparer : System.Collections.Generic.IEqualityComparer<MyKey>
		{
			/// <summary>
			/// Two keys match only when both IDs match, so the new MyKey built in GetData finds the
			/// entry that was added at load time.
			/// </summary>
			public bool Equals( MyKey x, MyKey y )
			{
			    return x.QuestId == y.QuestId && x.ChapterId == y.ChapterId;
			}

    		public int GetHashCode( MyKey obj )
			{
				// For example, quest 1, chapter 5 hashes to 105, and so does quest 0, chapter 105;
				// Equals then tells the two apart.
				return obj.QuestId * 100 + obj.ChapterId;
    		}
		}
		// ========================================
		// クラス定義
		// ========================================

		/// <summary>
		/// データ
		/// </summary>
		public class Data
		{
			public Data( string title, string pastSummary, string beforeSummary, string afterSummary )
			{
				Title = title;
				PastSummary = pastSummary;
				BeforeSummary = beforeSummary;
				AfterSummary = afterSummary;
			}

			public string Title { get; private set; }
			public string PastSummary { get; private set; }
			public string BeforeSummary { get; private set; }
			public string AfterSummary { get; private set; }
		}

		// ========================================
		// メンバー変数
		// ========================================

		private System.Collections.Generic.IDictionary<MyKey, Data> DataTable = new System.Collections.Generic.Dictionary<MyKey, Data>( new MyKeyComparer() );

		/// <summary>
		/// The group path is kept so that Dispose can release the same asset group.
		/// </summary>
		private string m_loadFile = null;

		// ========================================
		// 関数(Public)
		// ========================================

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ScenarioSummary()
		{
			IsValid = false;

			Cute.ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;

			const string FILE_NAME = "scenario_summary";

			m_loadFile = resMgr.GetAssetTypePath( FILE_NAME, Cute.ResourcesManager.AssetLoadPathType.Story, false );
			resMgr.StartCoroutine_LoadAssetGroupAsync(
				m_loadFile,
				() => {
					// Fileをopen
					string loadFile_Path = resMgr.GetAssetTypePath( FILE_NAME, Cute.ResourcesManager.AssetLoadPathType.Story, true );
					TextAsset textAsset = resMgr.LoadObject( loadFile_Path, true, false ) as TextAsset;

					System.Collections.ArrayList array = Cute.Utility.ConvertCSV( textAsset.ToString(), true );
					System.Collections.IEnumerator itr = array.GetEnumerator();

					while( itr.MoveNext() )
					{
						System.Collections.ArrayList line = (System.Collections.ArrayList)itr.Current ;

						string[] param = (string[])line.ToArray( typeof(string) );
						int i = -1;
						System.Collections.Generic.IDictionary<MyKey, Data> dic = DataTable;
						// Each row needs at least six columns in this order: quest ID, chapter ID,
						// title, then the past, before and after summaries. int.Parse throws if an
						// ID is not numeric.
						int questId = int.Parse( param[++i] );
						int chapterId = int.Parse( param[++i] );
						MyKey key = new MyKey( questId, chapterId );
						string title = param[++i];
						string pastSummary = param[++i];
						string beforeSummary = param[++i];
						string afterSummary = param[++i];
						// Dictionary.Add throws if the same quest and chapter pair appears twice.
						dic.Add( key, new Data( title, pastSummary, beforeSummary, afterSummary ) );
					}
					// This is set only after every row has parsed, so a row that throws leaves
					// IsValid false.
					IsValid = true;
				},
				true
			);
		}

		/// <summary>
		/// データが有効なのか？
		/// </summary>
		public bool IsValid { get; private set; }

		/// <summary>
		/// シナリオ概要データ取得
		/// </summary>
		/// <returns>シナリオ概要データ</returns>
		/// <param name="questId">クエストID</param>
		/// <param name="chapterId">章ID</param>
		public Data GetData( int questId, int chapterId )
		{
			MyKey key = new MyKey( questId, chapterId );
			// The indexer throws KeyNotFoundException for an unknown pair, or if it is called
			// before loading has filled the table.
			return DataTable[ key ];
		}

		/// <summary>
		/// 後処理
		/// </summary>
		public void Dispose()
		{
			Cute.Toolbox.ResourcesManager.RemoveAsset( m_loadFile );
			m_loadFile = null;

			DataTable.Clear();
		}
	}
}
