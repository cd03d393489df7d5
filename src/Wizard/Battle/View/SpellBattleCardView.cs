/*
 * The card view for spell cards, whose voice info holds only the play voice. LoadResource extends
 * the common load with a sequence that waits for the card's spell material and the rarity
 * material. One instant step then builds a three-material set (rarity, card art, class icon),
 * assigns it to every LOD renderer under the Skill child and tints the icon by clan. The parameter
 * view adds only the cost, and the in-play frame effect is never shown.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
	public class SpellBattleCardView : BattleCardView
	{
		public SpellBattleCardView(BuildInfo buildInfo) : base(buildInfo) {}

		public override void InitializeVoiceInfo(int cardID)
		{	
			CardMaster.CardParameter cardParameter = CardMaster.GetInstance().GetCardParameterFromId(cardID);
			// The evolve, attack, destroy and skill voices are left as empty strings.
			VoiceInfo = new ReadOnlyVoiceInfo(cardParameter.PlayVoice, string.Empty, string.Empty, string.Empty, string.Empty, CardInfo);
		}

		public override VfxBase LoadResource()
		{
			VfxBase commonLoadVfx = base.LoadResource();
			// The player is sequential, so the instant step below runs only after both loads have
			// been registered ahead of it and played.
			var vfxPlayer = new SequentialVfxPlayer();
			vfxPlayer.Register(commonLoadVfx);
			var cardParameter = CardInfo.BaseParameter;
			// CardObj is looked up when the vfx is built and is captured by the instant step, so
			// the card object must already exist when LoadResource is called.
			Transform ParentObj = this.GameObject.transform.FindChild("CardObj");
			string materialName = cardParameter.BaseCardId.ToString();
			string path = Cute.Toolbox.ResourcesManager.GetAssetTypePath(materialName, Cute.ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
			vfxPlayer.Register( new WaitLoadResourceVfx(new []{path}, null));
			vfxPlayer.Register(_resourceMgr.LoadRerityMaterial(true, true,cardParameter.Rarity));
			vfxPlayer.Register(InstantVfx.Create(() =>
			{				
				
				//Set Material
				Material cardMaterial = Cute.Toolbox.ResourcesManager.FindCardMaterial(cardParameter.CardId, Cute.ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
				// This replaces the material's shader with the one Shader.Find returns for the
				// same name.
				cardMaterial.shader = Shader.Find(cardMaterial.shader.name);

				Material matClassIcon = (Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath("CardFrameClassIcon", Cute.ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus)) as Material);
				matClassIcon.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", Cute.ResourcesManager.AssetLoadPathType.CardFrameTextureCommon)) as Texture;


				Transform skillTransform = ParentObj.FindChild("Skill");
				LODGroup skillGroup = skillTransform.GetComponent<LODGroup>();
				UIManager.GetInstance().SetLayerRecursive(skillTransform, 10);
				Material matTemp = _resourceMgr.GetRerityMaterial(true, true, cardParameter.Rarity);
				SetupMaterialSelfShader(matTemp);
				// The order matters: slot 2 is the class icon, which gets the clan colour below.
				Material[] materials = new Material[]
				{
					matTemp,
					cardMaterial,
					matClassIcon
				};
				LOD[] lods = skillGroup.GetLODs();
				foreach (var lod in lods)
				{
					// Each LOD level is expected to hold exactly one renderer, and only the first
					// renderer is assigned.
					Debug.Assert(1 == lod.renderers.Length);
					lod.renderers[0].materials = materials;
					// After the assignment, Renderer.materials gives this renderer's own
					// instances, so the tint goes to its class icon copy rather than to the shared
					// class icon material.
					lod.renderers[0].materials[2].color = ClassCharaPrm.GetClassIconColor((int)cardParameter.Clan);
				}
			}));
			return vfxPlayer;
		}


		public override VfxBase UnloadResource()
		{
			return base.UnloadResource();
		}

		/// <summary>
		/// The body is left empty, so spell cards never show the in-play frame effect.
		/// </summary>
		public override void ShowInPlayFrameEffect(bool enable)
		{
		}

		public override void UpdateParameterView(int offence, int life, int cost, string name, bool isOnField)
		{
			base.UpdateParameterView(offence, life, cost, name, isOnField);
			// Beyond the base update, only the cost label is refreshed here.
			UpdateCost(cost);
		}
	}
}
