/*
 * The card view for unit cards, which show attack and life as well as cost. Alongside the common
 * load, LoadResource starts several loads in one parallel player. These are the unit material,
 * whose callback installs it on the card mesh, the attack effect with its sound, the first
 * evolution sound, and each evolve-skill effect with its sound. UnloadResource, also parallel,
 * decrements the reference counts taken by those effect loads. The other members pick the normal
 * or evolved frame, keep the paired attack and life labels in step and set tiling on both field
 * meshes.
 */
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;
using Cute;

namespace Wizard.Battle.View
{
	public class UnitBattleCardView : BattleCardView
	{
		public UnitBattleCardView(BuildInfo buildInfo) : base(buildInfo) {}

		public override void InitializeVoiceInfo(int cardID)
		{	
			CardMaster.CardParameter cardParameter = CardMaster.GetInstance().GetCardParameterFromId(cardID);
			// Unlike the spell view, all five voice cues are taken from the card master.
			VoiceInfo = new ReadOnlyVoiceInfo(cardParameter.PlayVoice, cardParameter.EvoVoice, cardParameter.AtkVoice, cardParameter.DestroyVoice, cardParameter.SkillVoice, CardInfo);
		}

		public override VfxBase LoadResource()
		{
			VfxBase commonLoadVfx = base.LoadResource();
			// The player is parallel, so none of the loads registered below waits for another.
			var vfxPlayer = ParallelVfxPlayer.Create();
			vfxPlayer.Register(commonLoadVfx);

			CardMaster.CardParameter cardParameter = CardInfo.BaseParameter;

			VfxBase uniqueCardMatVfx = _resourceMgr.LoadAsset(cardParameter.BaseCardId.ToString(), Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial, () =>
			{
				Material cardMaterial = Cute.Toolbox.ResourcesManager.FindCardMaterial(cardParameter.CardId, Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial, false);
				cardMaterial.shader = Shader.Find(cardMaterial.shader.name);

				Transform cardObjTransform = this.GameObject.transform.FindChild("CardObj");
				UnitCardCreator.SetupUnitCardMaterialToCardMesh(cardObjTransform, cardParameter, cardMaterial);
			});


			vfxPlayer.Register(uniqueCardMatVfx);

			// Effect.
			string atkEffectPath = cardParameter.AtkEffectPath;
			string atkEffectFilePath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(atkEffectPath, Cute.ResourcesManager.AssetLoadPathType.Effect2D);
			// The attack effect is loaded with its attack sound cue. The short effect path is
			// passed as well, and UnloadResource releases the effect by that same short path.
			VfxBase atkLoadVfx = _resourceMgr.LoadEffectBattle(atkEffectFilePath, atkEffectPath, cardParameter.AtkSe);
			vfxPlayer.Register(atkLoadVfx);

			// Only the first evolution sound path is loaded, and only when the array is not empty.
			if (cardParameter.EvolSePath.Length > 0)
			{
				VfxBase evoLoadVfx = _resourceMgr.LoadAsset("s/" + cardParameter.EvolSePath[0] + ".acb", null);
				vfxPlayer.Register(evoLoadVfx);
			}

			for (int i=0; i < cardParameter.EvoSkillEffectPath.Length; ++i)
			{
				string effectPath = cardParameter.EvoSkillEffectPath[i];
				string effectFilePath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(effectPath, Cute.ResourcesManager.AssetLoadPathType.Effect2D);
				// EvoSkillSe is indexed in step with the effect paths, so it must be at least as
				// long as EvoSkillEffectPath or this line throws.
				string se = cardParameter.EvoSkillSe[i];
				VfxBase effectLoadVfx = _resourceMgr.LoadEffectBattle(effectFilePath, effectPath, se);
				vfxPlayer.Register(effectLoadVfx);
			}
			return vfxPlayer;
		}


		public override VfxBase UnloadResource()
		{
			VfxBase commonUnloadVfx = base.UnloadResource();
			var vfxPlayer = ParallelVfxPlayer.Create();
			vfxPlayer.Register(commonUnloadVfx);

			CardMaster.CardParameter cardParameter = CardInfo.BaseParameter;

			// Effect.
			VfxBase atkUnloadVfx = _resourceMgr.DecrementEffectBattleRefCount(cardParameter.AtkEffectPath);
			vfxPlayer.Register(atkUnloadVfx);

			// This walks the same evolve-skill list as LoadResource, so each effect loaded there
			// gets exactly one decrement.
			for (int i=0; i < cardParameter.EvoSkillEffectPath.Length; ++i)
			{
				string effectPath = cardParameter.EvoSkillEffectPath[i];
				VfxBase effectUnloadVfx = _resourceMgr.DecrementEffectBattleRefCount(effectPath);
				vfxPlayer.Register(effectUnloadVfx);
			}

			return vfxPlayer;
		}

		public override GameObject GetInPlayFrameEffect()
		{			
			// The frame follows the card's evolution state at the moment of the call.
			GameObject inPlayframe = CardInfo.IsEvolution ? this.CardTemplate.FrameEffectEvolve : this.CardTemplate.FrameEffectNormal;
			return inPlayframe;
		}

		public override void UpdateParameterView(int offence, int life, int cost, string name, bool isOnField)
		{
			// Unlike the spell view, attack, life and cost are all shown.
			base.UpdateParameterView(offence, life, cost, name, isOnField);
			UpdateOffence(offence);
			UpdateLife(life);
			UpdateCost(cost);
		}

		public override void UpdateOffence(int offence)
		{
			// The attack label and the normal attack label always receive the same text, so they
			// never disagree.
			this.CardTemplate.AtkLabelTemp.text = offence.ToString();
			this.CardTemplate.NormalAtkLabelTemp.text = offence.ToString();
		}

		public override void UpdateLife(int life)
		{
			// The life label and the normal life label are kept in step the same way.
			this.CardTemplate.LifeLabelTemp.text = life.ToString();
			this.CardTemplate.NormalLifeLabelTemp.text = life.ToString();
		}

		/// <summary>
		/// This sets material slot 1 on both the NormalField and EvolField renderers, so each needs
		/// at least two materials. Renderer.materials gives per-renderer instances, so other cards
		/// that share the material are not changed.
		/// </summary>
		public override void SetTillingAndOffset(Vector2 tilling, Vector2 offset)
		{
			Transform CardObj = this.GameObject.transform.FindChild("CardObj");
			MeshRenderer normalRenderer = CardObj.transform.FindChild("NormalField").GetComponent<MeshRenderer>();
			MeshRenderer evolRenderer = CardObj.transform.FindChild("EvolField").GetComponent<MeshRenderer>();
			normalRenderer.materials[1].mainTextureScale = tilling;
			normalRenderer.materials[1].mainTextureOffset = offset;

			evolRenderer.materials[1].mainTextureScale = tilling;
			evolRenderer.materials[1].mainTextureOffset = offset;
		}
	}
}
