/*
 * Adds a status icon under the key "killer" to the card's icon animations, loading the sprite
 * through the skill icon asset path, then finishes at once.
 */
using Cute;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class KillerStartVfx : VfxBase
    {
        private BattleCardView cardView;

        public KillerStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            // The key must match the one the killer stop effect deletes.
            this.cardView.BattleCardIconAnimations.AddDictionary("killer", Toolbox.ResourcesManager.LoadObject<UnityEngine.Sprite>(Toolbox.ResourcesManager.GetAssetTypePath("battle_notice_status_01", ResourcesManager.AssetLoadPathType.SkillIcon, true), true, false));
            this.IsEnd = true;
        }
    }
}
