namespace DeckBuilder
{
    /// <summary>
    /// デッキビルダーデッキコード作成
    /// </summary>
    public class GenerateDeckCode
    {
        /// <summary>
        /// デッキコード
        /// </summary>
        public string deck_code;
    }
}
