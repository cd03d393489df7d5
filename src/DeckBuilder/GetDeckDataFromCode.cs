namespace DeckBuilder
{
    /// <summary>
    /// デッキビルダーデッキコード取得
    /// </summary>
    public class GetDeckDataFromCode
    {
        /// <summary>
        /// クラスID
        /// </summary>
        public int clan_id;
        /// <summary>
        /// カードID
        /// </summary>
        public int[] card_ids;
    }
}
