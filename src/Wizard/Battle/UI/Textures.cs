namespace Wizard.Battle.UI
{
    /// <summary>
    /// クラスカード情報で使用するテクスチャの列挙
    /// </summary>
    internal enum Textures
    {
        /// <summary>
        /// クラスカードテクスチャ
        /// </summary>
        Cardtexture
    }
}
