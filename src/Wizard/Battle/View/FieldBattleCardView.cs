/*
 * Provides the view for field cards. Loading chains the ordinary card load with waiting for the
 * field card's material asset and its rarity material, then applies that material to the card mesh
 * under CardObj. A parameter update also clears the chant count once the card is on the field, and
 * then refreshes the cost. The subclass at the end returns a shared dummy GameObject and turns
 * every visual update into a no-op.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Sound;
using Wizard.Battle.Player;

namespace Wizard.Battle.View
{
    public class FieldBattleCardView : BattleCardView
    {
        public FieldBattleCardView(BuildInfo buildInfo)
            : base(buildInfo)
        {
        }

        public GameObject ChantCountIcon { get; set; }

        public override VfxBase LoadResource()
        {
            VfxBase baseLoadVfx = base.LoadResource();

            // Steps run in order: the base load, the wait for the material asset, the rarity
            // material, then applying it. The last step needs the asset to be loaded already.
            var vfx = new SequentialVfxPlayer();

            vfx.Register(baseLoadVfx);
            CardMaster.CardParameter param = this.CardInfo.BaseParameter;
            // CardObj is found while the effect is being built, not when it runs, so GameObject
            // must already exist when LoadResource is called.
            Transform ParentObj = this.GameObject.transform.FindChild("CardObj").transform;

            // The asset path is keyed by BaseCardId, while the material lookup at apply time uses
            // CardId.
            string baseCardIdStr = param.BaseCardId.ToString();
            string assetPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(baseCardIdStr, Cute.ResourcesManager.AssetLoadPathType.SpellCardMaterial);

            vfx.Register(
                new WaitLoadResourceVfx(
                    resourcePathCollection: new string[] { assetPath }
                )
            );
            vfx.Register(_resourceMgr.LoadRerityMaterial(true, true, param.Rarity));
            vfx.Register(InstantVfx.Create(() =>
                {
                    Material FieldCardMaterial = Cute.Toolbox.ResourcesManager.FindCardMaterial(param.CardId, Cute.ResourcesManager.AssetLoadPathType.SpellCardMaterial);
                    // Reassigns the shader with the one Shader.Find returns for the material's own
                    // shader name.
                    FieldCardMaterial.shader = Shader.Find(FieldCardMaterial.shader.name);

                    FieldCardCreator.SetupFieldCardMaterialToCardMesh(ParentObj, param, FieldCardMaterial);
                }
            ));

            return vfx;
        }

        /// <summary>
        /// カードパラメータを更新する(デコレーションクエスト、デッキ表示など)
        /// </summary>
        /// <param name="offence"></param>
        /// <param name="life"></param>
        /// <param name="cost"></param>
        /// <param name="name"></param>
        public override void UpdateParameterView(int offence, int life, int cost, string name, bool isOnField)
        {
            base.UpdateParameterView(offence, life, cost, name, isOnField);

            if (isOnField) // ゲームスタート時はCardViewはまだできていないので除外すべき。
            {
                // The removal is queued on ImmediateVfxMgr rather than done here, so it runs as an
                // effect.
                ImmediateVfxMgr.GetInstance().Register(new RemoveChantCountVfx(this));
            }

            // The cost is refreshed whether or not the card is on the field.
            this.UpdateCost(cost);
        }

        public override void SetTillingAndOffset(Vector2 tilling, Vector2 offset)
        {
            Transform ParentObj = GameObject.transform.FindChild("CardObj").transform;

            // Writes to the second material slot of the NormalField renderer, so that renderer
            // must have at least two materials; in Unity, reading renderer.materials makes
            // per-renderer material instances.
            Renderer renderer = ParentObj.transform.FindChild("NormalField").GetComponent<MeshRenderer>();
            renderer.materials[1].mainTextureScale = tilling;
            renderer.materials[1].mainTextureOffset = offset;

        }
    }


    public class NullFieldBattleCardView : FieldBattleCardView
    {
        public NullFieldBattleCardView(BuildInfo buildInfo)
            : base(buildInfo)
        {
        }

        /// <summary>
        /// Every do-nothing field view shares one dummy object, so none of them creates a scene
        /// object of its own.
        /// </summary>
        public override GameObject GameObject
        {
            get { return VirtualCardDummyGameObject.GetInstance(); }
        }

        public override void UpdateMovability()
        {
            // Do nothing.
        }

        public override void HideCanPlayEffect()
        {
            // Do nothing.
        }

        public override void SetupIconAnimations(BattleCardBase card, SkillCollectionBase skills)
        {
            // Do nothing.
        }

        public override void ShowInPlayFrameEffect(bool enable)
        {
            // Do nothing.
        }

        public override void ShowInHandFrameEffect(bool enable)
        {
            // Do nothing.
        }

        protected override void SetupVoiceObject()
        {
            // Do nothing.
        }

        /// <summary>
        /// Skips the base update, the chant count removal and the cost refresh entirely.
        /// </summary>
        public override void UpdateParameterView(int offence, int life, int cost, string name, bool isOnField)
        {
        }

        public override void UpdateOffence(int offence)
        {
            // No UI
        }

        public override void UpdateLife(int life)
        {
            // No UI
        }

        public override void UpdateCost(int cost)
        {
            // No UI
        }

        /// <summary>
        /// Returning the card is a no-op, so nothing moves.
        /// </summary>
        public override void ReturnCard()
        {
            // no movement
        }
    }
}
