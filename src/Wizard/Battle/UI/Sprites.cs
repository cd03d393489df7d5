namespace Wizard.Battle.UI
{
    /// <summary>
    /// クラスカード情報で使用するスプライトの列挙
    /// </summary>
    public enum Sprites
    {
        /// <summary>
        /// フレームスプライト
        /// </summary>
        FrameSprite,

        /// <summary>
        /// 攻撃力情報スプライト
        /// </summary>
        Attack,

        /// <summary>
        /// ヒットポイント情報スプライト
        /// </summary>
        Life,

        /// <summary>
        /// 与ダメ軽減情報スプライト
        /// </summary>
        Receive,

        /// <summary>
        /// トリガー情報スプライト
        /// </summary>
        Trigger,

        /// <summary>
        /// スコア情報スプライト
        /// </summary>
        War
    }
}
