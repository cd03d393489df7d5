namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// バーサークスキル発動の演出Vfx。
    /// </summary>
    public class BerserkSkillActivationVfx : LoadAndPlayEffectVfx
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cardView">演出適応対象のカードビュー</param>
        public BerserkSkillActivationVfx(BattleCardView cardView)
            : base("stt_act_berserk_1", "se_stt_act_berserk_1", cardView.Transform, 0.5f)
        { }
    }
}
