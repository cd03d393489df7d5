/// <summary>
/// アセットバンドルエディタ 共通タグクラス 
/// </summary>
public class AssetBundleEditorTag
{
    // カテゴリ
    public enum BUNDLE_CATEGORY
    {
        /// <summary>
        /// MAX follows PACKBOX, so its value, 9, equals the number of real categories and the
        /// length of categoryNameList.
        /// </summary>
        BG = 0
        ,CARD
        ,EFFECT
        ,MASTER
        ,STORY
        ,UI
        ,ANIMATION
        ,TUTORIAL
        ,PACKBOX
        ,MAX   
    };

    /// <summary>
    /// Lower-case names indexed by BUNDLE_CATEGORY value. For example, UI is 5, so
    /// categoryNameList[5] is "ui". MAX has no entry.
    /// </summary>
    public static string[] categoryNameList = {
                                                 "bg",       "card",        "effect",      "master",
                                                 "story",    "ui",          "animation",   "tutorial",
                                                 "packbox"};
    /// <summary>
    /// カードステータスタイプ
    /// </summary>
    public enum CardStatType
    {
        /// <summary>
        /// Values run from 0 to 2 in declaration order.
        /// </summary>
        CARD_STAT_NORMAL = 0,
        CARD_STAT_FOIL,
        CARD_STAT_PROMOTION,
    }
}
