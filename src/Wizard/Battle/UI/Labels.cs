namespace Wizard.Battle.UI
{
    /// <summary>
    /// クラスカード情報で使用するラベルの列挙
    /// </summary>
    internal enum Labels
    {
        /// <summary>
        /// カード詳細ラベル
        /// </summary>
        CardNameText,

        /// <summary>
        /// 攻撃力情報ラベル
        /// </summary>
        AttackLabel,

        /// <summary>
        /// ヒットポイント情報ラベル
        /// </summary>
        LifeLabel,

        /// <summary>
        /// 与ダメ軽減情報ラベル
        /// </summary>
        ReceiveLabel
    }
}
