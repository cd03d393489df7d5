/*
 * Finish always creates its FinishDetail, so data is non-null before any server values are filled
 * in. FinishDetail runs MatchFinishBase's constructor first, which already zeroes experience and
 * level and creates AchievedInfo.
 */
namespace Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick {
	/// <summary>	
	/// 2Pickデッキ終了の情報
	/// </summary>
	public class Finish : HeaderData {
		/// <summary>
		/// データ
		/// </summary>
		public FinishDetail data;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Finish() {
            this.data = new FinishDetail();
        }
	}

	/// <summary>
	/// 2Pickデッキ終了の情報のデータ詳細
	/// </summary>
	public class FinishDetail : MatchFinishBase {
		/// <summary>
		/// コンストラクタ
		/// </summary>
        public FinishDetail()
        {
            this.class_chara_experience = 0;
            this.class_chara_level = 0;
        }
	}
}
