// Creates battle cards: the card object (CardObj with hand/field/skill meshes, labels, frame effects, collider) and the card of the right kind.
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Card;

public abstract class CardCreatorBase
{
	// A card of the battle with its object under the owner's card holder, its labels showing its values. The inner options carry nothing for a card yet.
	public static BattleCardBase CreateCard(int cardId, int index, bool isPlayer, BattlePlayerBase self, BattlePlayerBase opponent, IInnerOptionsBuilder innerOptionsBuilder)
	{
		// When there is no battle manager, the holder, resource manager, camera and background all
		// fall back to null; the object is then left unparented at the scene root.
		var battleMgr = BattleMgrBase.GetIns();
		// The player's cards go under m_CardHolder and the opponent's under m_ECardHolder.
		GameObject holder = (battleMgr == null) ? null : (isPlayer ? battleMgr.m_CardHolder : battleMgr.m_ECardHolder);
		// The name joins side and index, so the opponent's card at index 3 becomes
		// "BattleCard_E3".
		GameObject cardObject = CreateCardObject("BattleCard_" + (isPlayer ? "P" : "E") + index, holder);
		var buildInfo = new BattleCardBase.BuildInfo(cardId, index, isPlayer, self, opponent,
			battleMgr != null ? battleMgr.BattleResourceMgr : null, cardObject,
			battleMgr != null ? battleMgr.m_BattleCamera : null, battleMgr != null ? battleMgr.m_BackGround : null);
		// Cards whose parameter is FIELD or CHANT_FIELD become FieldBattleCard; any other type, or
		// an id with no parameter, gives a plain BattleCardBase.
		BattleCardBase card = IsFieldCard(cardId) ? new FieldBattleCard(buildInfo) : new BattleCardBase(buildInfo);
		// Fills the labels from the new card's own attack, life, cost, name and field state right
		// after it is built.
		card.BattleCardView.UpdateParameterView(card.Atk, card.Life, card.Cost, card.GetName(), card.IsOnField);
		return card;
	}

	// A card without an object of its own, for simulations and forecasts.
	public static BattleCardBase CreateVirtualCard(int cardId, int index, bool isPlayer, BattlePlayerBase self, BattlePlayerBase opponent, IInnerOptionsBuilder innerOptionsBuilder)
	{
		var battleMgr = BattleMgrBase.GetIns();
		var buildInfo = new BattleCardBase.BuildInfo(cardId, index, isPlayer, self, opponent,
			battleMgr != null ? battleMgr.BattleResourceMgr : null, null, null, null);
		// Same kind choice as CreateCard, but a field card becomes VirtualFieldBattleCard and no
		// object, camera or background is passed.
		return IsFieldCard(cardId) ? new VirtualFieldBattleCard(buildInfo) : new BattleCardBase(buildInfo);
	}

	// A placeholder card that belongs to no player (only counts, e.g. in the cemetery).
	public static BattleCardBase CreateDummyInstance()
	{
		// Card id 0, index -1 and no players, resource manager or object.
		return new BattleCardBase(new BattleCardBase.BuildInfo(0, -1, true, null, null, null, null, null, null));
	}

	// The leader's frame material first, the skin material over it.
	public static void SetupClassMaterialToCenterCharacterMesh(MeshRenderer classMeshRenderer, Material skinMaterial, Material classMaterial)
	{
		if (classMeshRenderer != null)
		{
			// Element order matters: Unity draws materials[i] on submesh i, so the class material
			// goes on the first submesh and the skin on the second.
			classMeshRenderer.materials = new[] { classMaterial, skinMaterial };
		}
	}

	protected static bool IsFieldCard(int cardId)
	{
		// A missing parameter counts as not a field card, so unknown ids are never built as field
		// cards.
		var param = CardMaster.GetInstance().GetCardParameterFromId(cardId);
		return param != null && (param.CharType == CardBasePrm.CharaType.FIELD || param.CharType == CardBasePrm.CharaType.CHANT_FIELD);
	}

	// Puts the card image material on every card mesh (hand and field) under CardObj.
	protected static void SetupCardMaterialToCardMesh(Transform cardObj, Material material)
	{
		// Does nothing when either argument is null.
		if (cardObj == null || material == null)
		{
			return;
		}
		// Passing true also reaches inactive children, so NormalField and EvolField, hidden by
		// CreateCardObject, still get the material.
		foreach (var renderer in cardObj.GetComponentsInChildren<MeshRenderer>(true))
		{
			// The prefixes match NormalHand, NormalBase, NormalField and EvolField, but not the
			// Skill mesh.
			if (renderer.gameObject.name.StartsWith("Normal") || renderer.gameObject.name.StartsWith("Evol"))
			{
				renderer.sharedMaterial = material;
			}
		}
	}

	private static GameObject CreateCardObject(string name, GameObject parent)
	{
		var root = new GameObject(name);
		if (parent != null)
		{
			root.transform.parent = parent.transform;
		}
		// Set after parenting, so the root sits at the holder's origin.
		root.transform.localPosition = Vector3.zero;
		var template = root.AddComponent<CardTemplate>();
		var cardObj = AddChild(root, "CardObj");
		template.CardWrapObjTemp = cardObj;
		template.CardNormalTemp = AddMesh(cardObj, "NormalHand");
		template.NormalCardBaseMeshTemp = AddMesh(cardObj, "NormalBase");
		template.FieldNormalMeshTemp = AddMesh(cardObj, "NormalField");
		template.FieldEvolMeshTemp = AddMesh(cardObj, "EvolField");
		template.SkillIconTemp = AddChild(cardObj, "SkillIcon");
		// The Skill mesh gets its own LODGroup, which the template does not keep.
		AddMesh(cardObj, "Skill").AddComponent<LODGroup>();
		template.CardNormalLodGroup = cardObj.AddComponent<LODGroup>();
		template.NormalCostLabelTemp = AddLabel(template.CardNormalTemp, "CostLabel");
		template.NormalNameLabelTemp = AddLabel(template.CardNormalTemp, "NameLabel");
		template.NormalAtkLabelTemp = AddLabel(template.CardNormalTemp, "AtkLabel");
		template.NormalLifeLabelTemp = AddLabel(template.CardNormalTemp, "LifeLabel");
		// Attack and life icon labels, separate from the labels on the hand mesh.
		template.AtkLabelTemp = AddLabel(AddChild(cardObj, "AtkIcon"), "AtkLabel");
		template.LifeLabelTemp = AddLabel(AddChild(cardObj, "LifeIcon"), "LifeLabel");
		// Frame effects start inactive.
		template.FrameEffectHandCard = AddInactiveChild(cardObj, "FrameEffectHandCard");
		template.FrameEffectNormal = AddInactiveChild(cardObj, "FrameEffectNormal");
		template.FrameEffectEvolve = AddInactiveChild(cardObj, "FrameEffectEvolve");
		template._spellBoostFrameEffect = AddInactiveChild(cardObj, "SpellBoostFrameEffect");
		// Both field meshes start hidden, so a new card shows only its hand meshes.
		template.FieldNormalMeshTemp.SetActive(false);
		template.FieldEvolMeshTemp.SetActive(false);
		// The collider is added to CardObj, not to the root.
		template.Collider = cardObj.AddComponent<BoxCollider>();
		return root;
	}

	private static GameObject AddChild(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Set after parenting, so the child starts at its parent's origin.
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	private static GameObject AddInactiveChild(GameObject parent, string name)
	{
		var child = AddChild(parent, name);
		child.SetActive(false);
		return child;
	}

	private static GameObject AddMesh(GameObject parent, string name)
	{
		var child = AddChild(parent, name);
		// A MeshFilter and a MeshRenderer, with no mesh or material yet;
		// SetupCardMaterialToCardMesh fills in the materials later.
		child.AddComponent<MeshFilter>();
		child.AddComponent<MeshRenderer>();
		return child;
	}

	private static UILabel AddLabel(GameObject parent, string name)
	{
		return AddChild(parent, name).AddComponent<UILabel>();
	}
}
