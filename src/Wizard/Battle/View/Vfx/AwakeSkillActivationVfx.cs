namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// 覚醒スキル発動の演出Vfx。
    /// </summary>
    public class AwakeSkillActivationVfx : LoadAndPlayEffectVfx
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cardView">演出適応対象のカードビュー</param>
        public AwakeSkillActivationVfx(BattleCardView cardView)
            : base("stt_act_awake_1", "se_stt_act_awake_1", cardView.Transform, 0.5f)
        { }
    }
}
