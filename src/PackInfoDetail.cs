/*
 * Describes a pack as a parent entry with display text, a period given as two strings and
 * recommended card ids. It also holds a list of child entries, each with its own id, price, card
 * count and item requirement. The child list is created empty and exposed without a setter, so
 * entries are added to that list rather than replacing it. The other values are plain
 * auto-properties.
 */
using System.Collections.Generic;
using Wizard;

/// <summary>
/// パックの種類構造
/// </summary>
public class PackConfig
{
    /// <summary>
    /// 子ガチャ情報
    /// </summary>
    public List<PackChildGachaInfo> child_gacha_info { get { return m_child_gacha_info; } }
    
    /// <summary>
    /// 親ガチャＩＤ
    /// </summary>
    public int parent_gacha_id
    {
        // parent_gacha_id and gacha_type are plain ints with no validation here.
        get;
        set;
    }

    /// <summary>
    /// ガチャ表示タイプ
    /// </summary>
    public int gacha_type
    {
        get;
        set;
    }

    /// <summary>
    /// 開始日時
    /// </summary>
    public string commence_date
    {
        // commence_date and complete_date are kept as raw strings. Nothing here parses them or
        // checks their order.
        get;
        set;
    }

    /// <summary>
    /// 終了日時
    /// </summary>
    public string complete_date
    {
        get;
        set;
    }

    /// <summary>
    /// ガチャ名
    /// </summary>
    public string gacha_title
    {
        get;
        set;
    }

    /// <summary>
    /// ガチャ詳細
    /// </summary>
    public string gacha_detail
    {
        get;
        set;
    }
    
    /// <summary>
    /// オススメカードＩＤ
    /// </summary>
    public int[] recommend_card_id
    {
        // recommend_card_id is null until it is set, unlike child_gacha_info, which always exists.
        get;
        set;
    }
    
    /// <summary>
    /// 子ガチャ情報
    /// </summary>
    private List<PackChildGachaInfo> m_child_gacha_info = new List<PackChildGachaInfo>();
}

/// <summary>
/// 子ガチャ情報
/// </summary>
public class PackChildGachaInfo
{
    /// <summary>
    /// 子ガチャＩＤ
    /// </summary>
    public int gacha_id
    {
        // gacha_id identifies this child, which is separate from the parent's parent_gacha_id.
        get;
        set;
    }

    /// <summary>
    /// 指定タイプ
    /// </summary>
    public int type_detail
    {
        get;
        set;
    }

    /// <summary>
    /// 引くのに必要な値段
    /// </summary>
    public int cost
    {
        // cost and item_number are separate requirements. Nothing here ties them together or
        // checks their sign.
        get;
        set;
    }

    /// <summary>
    /// カード枚数
    /// </summary>
    public int count
    {
        get;
        set;
    }

    /// <summary>
    /// アイテムＩＤ
    /// </summary>
    public string item_id
    {
        // item_id is a string, while item_number counts how many of that item are needed.
        get;
        set;
    }

    /// <summary>
    /// アイテムを必要とする数
    /// </summary>
    public int item_number
    {
        get;
        set;
    }

    /// <summary>
    /// オマケ付き1回目か？
    /// </summary>
    public bool is_daily_single
    {
        // is_daily_single defaults to false until set.
        get;
        set;
    }
}
