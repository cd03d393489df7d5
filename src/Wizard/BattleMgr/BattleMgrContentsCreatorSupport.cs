/*
 * Picks the operation-record manager. A null or empty file name gives NullRecoveryRecordManager.
 * Any other name gives a RecoveryRecoerdManager whose path is the file name appended to
 * OperationRecorder.RecordDirectoryPath.
 */
namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の補助クラス
    /// </summary>
    public static class BattleMgrContentsCreatorSupport
    {
		/// <summary>
		/// バトル管理クラスの操作記録管理クラスを作る。
		/// </summary>
		public static Wizard.Battle.Recovery.IRecoveryRecordManager CreateRecoveryRecordManager(string recordingFileName)
		{
			if( string.IsNullOrEmpty(recordingFileName) )
			{
				return new Battle.Recovery.NullRecoveryRecordManager();
			}
			else
			{
				string path = Battle.Recovery.OperationRecorder.RecordDirectoryPath + recordingFileName;
				return new Battle.Recovery.RecoveryRecoerdManager(path);
			}
		}
    }
}
