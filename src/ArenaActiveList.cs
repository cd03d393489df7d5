/*
 * Lists the arena modes offered right now. Each ArenaActiveListDetail reads one mode's JSON: its
 * mode value, the enabled and joined flags, and its crystal, rupy and ticket costs. TWO_PICK is
 * the mode value for 2Pick.
 */
using LitJson;

/// <summary>	
/// 運命の闘いで現在利用可能なコンテンツ一覧取得の情報
/// </summary>
public class ArenaActiveList : HeaderData {

    /// <summary>
    /// 2Pick
    /// </summary>
    public const int TWO_PICK = 0;

    /// <summary>
    /// 利用可能コンテンツ情報配列
    /// </summary>
    public ArenaActiveListDetail[] dataArray;
}

/// <summary>	
/// 運命の闘いで現在利用可能なコンテンツ一覧取得の情報データ詳細
/// </summary>
public class ArenaActiveListDetail {
    /// <summary>
    /// ゲームモード
    /// </summary>
    public int mode;

    /// <summary>
    /// モードON/OFF
    /// </summary>
    public bool isEnable;

    /// <summary>
    /// すでに参加済み
    /// </summary>
    public bool isJoin;

    /// <summary>
    /// 消費クリスタル
    /// </summary>
    public int cost;

    /// <summary>
    /// 消費ルピー
    /// </summary>
    public int rupyCost;

    /// <summary>
    /// 消費チケットid
    /// </summary>
    public int ticketCost;

    /// <summary>
    /// 消費チケット枚数
    /// </summary>
    public int ticketNum;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ArenaActiveListDetail() {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="data"></param>
    public ArenaActiveListDetail(JsonData data) {
        // All seven keys are read without a presence check. enable and is_join go through
        // ToBoolean, and the rest go through ToInt.
        this.mode = data["mode"].ToInt();
        this.isEnable = data["enable"].ToBoolean();
        this.isJoin = data["is_join"].ToBoolean();
        this.cost = data["cost"].ToInt();
        this.rupyCost = data["rupy_cost"].ToInt();
        // ticketCost holds which ticket is consumed, by id, while ticketNum holds how many. A pair
        // such as 5 and 2 means two tickets of id 5.
        this.ticketCost = data["ticket_cost"].ToInt();
        this.ticketNum = data["ticket_number"].ToInt();
    }
}
