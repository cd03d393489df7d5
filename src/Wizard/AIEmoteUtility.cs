/*
 * Sorts emote keys into system and non-system keys by comparing them against a single fixed
 * offset.
 */
namespace Wizard
{
    /// <summary>
    /// エモートユーティリティクラス
    /// </summary>
    public class AIEmoteUtility
    {
        /// <summary>
        /// 指定されたエモートキーがシステム用か判断する
        /// </summary>
        /// <param name="emoteKey">エモートキー</param>
        /// <returns>判定結果</returns>
        public static bool IsSystemEmoteKey(int emoteKey)
        {
            // Any key below 1000 is a system key, zero and negative keys included; for example,
            // 999 gives true, while 1000 and 1500 give false.
            return emoteKey < NONSYSTEM_EMOTE_KEY_OFFSET;
        }

        const int NONSYSTEM_EMOTE_KEY_OFFSET = 1000;
    }
}
