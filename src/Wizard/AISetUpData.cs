/*
 * Carries the settings needed to set up a computer opponent: class, logic level, deck, style and
 * emote choices. The constructor copies its arguments into public fields without checking them, so
 * null names or any level value pass straight through. Because the fields are public, any holder
 * can change them after construction.
 */
namespace Wizard
{
	/// <summary>
    /// AIセットアップデータ
    /// </summary>
	public class AISetUpData
	{
		/// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_classID">クラスID</param>
        /// <param name="_logicLv">ロジックレベル</param>
        /// <param name="_deckName">デッキ名</param>
        /// <param name="_styleName">スタイル名</param>
        /// <param name="_emoteName">エモート名</param>
        /// <param name="_doesUseEmote">エモートを利用するか</param>
		public AISetUpData( int _classID, AI_LOGIC_LV _logicLv, string _deckName, string _styleName, string _emoteName, bool _doesUseEmote )
		{
			this.classID = _classID;
			this.logicLv = _logicLv;
			this.deckName = _deckName;
			this.styleName = _styleName;
			this.emoteName = _emoteName;
			// The emote switch is stored separately from emoteName, so a name can be kept while
			// emote use is turned off.
			this.doesUseEmote = _doesUseEmote;
		}

		/// <summary>
        /// クラスID
        /// </summary>
		public int classID;

		/// <summary>
        /// ロジックレベル
        /// </summary>
		public AI_LOGIC_LV logicLv;

		/// <summary>
        /// デッキ名
        /// </summary>
		public string deckName;

		/// <summary>
        /// スタイル名
        /// </summary>
		public string styleName;

        /// <summary>
        /// エモート名
        /// </summary>
		public string emoteName;

        /// <summary>
        /// エモートを利用するか
        /// </summary>
		public bool doesUseEmote;
	}

}
