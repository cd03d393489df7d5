namespace Wizard
{
    /// <summary>
    /// 共通販売所情報
    /// </summary>
    public class ShopCommonSaleInfo
    {
        /// <summary>
        /// 商品名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// テクスチャのパス情報
        /// </summary>
        public string path { get; set; }
        /// <summary>
        /// フリーですか
        /// </summary>
        public bool isFree { get; set; }
        /// <summary>
        /// クリスタルの価格
        /// </summary>
        public int? costCrystal { get; set; }
        /// <summary>
        /// ルピの価格
        /// </summary>
        public int? costRupy { get; set; }
    }
}
