/*
 * Drives the my-page card ring and its enlarged detail card. initCard copies each card's stats
 * into index-aligned lists, places the card objects on a ring around CardOyaObj and sets scene to
 * 1. The DetailInit coroutine then clones one template object per card kind (unit, spell, field)
 * under CardDetailTweenObj and shows the card at the given index. After that, mypageCardMove and
 * settingCard switch the visible template, its labels and its LOD materials to match the selected
 * ring card. ChangeEvoDisplay toggles a unit between its base and evolved stats. Start must run
 * before MoveInCameraCard, because Start caches the camera card's resting position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wizard;

public class MyPageCardMoveNew : MonoBehaviour
{
	//カード回転のアニメーションに回転させる角度
	const float CARD_ROTATION_ANIM_ANGLE_Y = 90f;
	//カード回転のアニメーションに経過させる時間
	const float CARD_ROTATION_ANIM_TIME    = 1.5f;

	/// <summary>
	/// Centre of the card ring: InstantiateCards parents every list card to this object, places it
	/// 2650 units out and turns it to face this object.
	/// </summary>
	public GameObject CardOyaObj;
	public GameObject CardDetailOya;
	/// <summary>
	/// Detail panel that settingCard feeds with the selected card's id, and that is reset before
	/// each rotation animation.
	/// </summary>
	public MyPageCardDetail CardDetail {
		get {
			return m_CardDetail;
		}
	}
	/// <summary>
	/// Parent of the cloned detail templates; Start lifts it to local y 800, and
	/// RunCardRotationAnime turns it about Y.
	/// </summary>
	[SerializeField]
    GameObject				CardDetailTweenObj;
	[SerializeField]
	MyPageCardDetail		m_CardDetail;

	/// <summary>
	/// Ring cards taken from UIManager; the stat lists below share its indices, so index i in any
	/// of them refers to cardList[i].
	/// </summary>
	private List<UIBase_CardManager.CardObjData> cardList;

	/// <summary>
	/// Detail templates, at most one per card kind, each cloned by DetailInit from the first
	/// matching card; settingCard shows one and hides the others.
	/// </summary>
	private GameObject UnitCardObj;
	private GameObject SpellCardObj;
	private GameObject FieldCardObj;

	private Transform UnitCardNormal;
	/// <summary>
	/// Labels found inside the unit template; settingCard writes base stats into them and
	/// ChangeEvoDisplay swaps them with evolved ones.
	/// </summary>
	UILabel	CostLabels;
	UILabel LifeLabels;
	UILabel Skill_Labels;
	UILabel AtkLabels;
	UILabel NameLabels;

	private Transform SpellCardNormal;
	UILabel	Spel_Skill_Labels;
	UILabel Spel_NameLabels;
	UILabel Spel_CostLabels;

	private Transform FieldCardNormal;
	UILabel Field_Skill_Labels;
	UILabel Field_NameLabels;
	UILabel Field_CostLabels;

	/// <summary>
	/// Kind of the card handled last; stays MAX until DetailInit or settingCard sets it.
	/// </summary>
	CardBasePrm.CharaType m_CharType = CardBasePrm.CharaType.MAX;


	/// <summary>
	/// Template shown for the current selection, chosen by kind in settingCard.
	/// </summary>
	private GameObject MoveObj;

	/// <summary>
	/// SetCardTransform blends between these two scales; z stays 64 in both.
	/// </summary>
	private Vector3 CardListScaleNormal = new Vector3(80.0f,80.0f,64.0f);
	private Vector3 CardListScaleBig = new Vector3(100.0f,100.0f,64.0f);

	/// <summary>
	/// Per-card copies of the stats, filled in initCard in cardList order; ChangeEvoDisplay reads
	/// them to switch between base and evolved text.
	/// </summary>
	private List<string> Costs;
	private List<string> lifes ;
	private List<string> Atks ;
	private List<string> Names ;
	private List<string> Skills ;
	private List<int> Clans ;
	private List<string> Evo_Costs ;
	private List<string> Evo_lifes ;
	private List<string> Evo_Atks ;
	private List<string> Evo_Names ;
	private List<string> Evo_Skills ;
	/// <summary>
	/// EvolOk is true only for NORMAL cards whose data allows evolving; IsAfterEvo records which of
	/// those currently show evolved stats.
	/// </summary>
	private List<bool> EvolOk;
	private List<bool> IsAfterEvo;

	///
	/// 初回ロードかどうか
	bool		IsFirstLoad = true;
	/// <summary>
	/// Rebuilds the ring from the current card list. It clears any previous ring, copies each
	/// card's stats into the parallel lists with IsAfterEvo set to false, destroys leftover detail
	/// templates so DetailInit can clone fresh ones, and then lays out the cards. scene is set to 0
	/// here and InstantiateCards raises it to 1, which unlocks mypageCardMove.
	/// </summary>
	public void initCard()
	{
		if(cardList != null)
		{
			cardAllDelete();
		}
		cardList = UIManager.GetInstance().getCardListObjs();
		UIBase_CardManager cardManager = UIManager.GetInstance().getUIBase_CardManager();
		Costs = new List<string>();
		lifes = new List<string>();
		Atks = new List<string>();
		Names = new List<string>();
		Skills = new List<string>();
		Clans = new List<int>();
		EvolOk = new List<bool>();
		Evo_Costs = new List<string>();
		Evo_lifes = new List<string>();
		Evo_Atks = new List<string>();
		Evo_Names = new List<string>();
		Evo_Skills = new List<string>();
		IsAfterEvo = new List<bool>();
		foreach(UIBase_CardManager.CardObjData obj in cardList)
		{
			Costs.Add(obj.Cost);
			lifes.Add(obj.lifes);
			Atks.Add(obj.Atks);
			Names.Add(obj.Names);
			Skills.Add(obj.Skills);
			Clans.Add((int)obj.clan);
			// Only unit cards may toggle evolution; spells and fields get false so that isEvo
			// rejects them.
			if(obj.cardType == CardBasePrm.CharaType.NORMAL)
			{
				EvolOk.Add(obj.EvolOk);
			}
			else
			{
				EvolOk.Add(false);
			}
			IsAfterEvo.Add(false);
			Evo_Costs.Add(obj.Evo_Costs);
			Evo_lifes.Add(obj.Evo_lifes);
			Evo_Atks.Add(obj.Evo_Atks);
			Evo_Names.Add(obj.Evo_Names);
			Evo_Skills.Add(obj.Evo_Skills);
		}


		if (UnitCardObj != null)
		{
			GameObject.Destroy (UnitCardObj.gameObject);
		}
		if (SpellCardObj != null)
		{
			GameObject.Destroy (SpellCardObj.gameObject);
		}
		if (FieldCardObj != null)
		{
			GameObject.Destroy (FieldCardObj.gameObject);
		}
		
		scene = 0;
		InstantiateCards();
	}

	/// <summary>
	/// Moves the detail parent up to y 800 and caches the camera card's local position, which
	/// MoveInCameraCard tweens back to.
	/// </summary>
	void Start () {
		Vector3 Pos = CardDetailTweenObj.transform.localPosition;
		Pos.y = 800f;
		CardDetailTweenObj.transform.localPosition = Pos;
		CameraCardPos = CameraCard.transform.localPosition;
	}
	/// <summary>
	/// Colliders are switched off so ring cards take no input. Each card starts at the ring centre
	/// and is pushed 2650 units out at angle i*(360/count)-90 degrees. 360/count is integer
	/// division, so with 7 cards the step is 51 degrees, and card 0 sits at -90, which is a local
	/// offset of (0, 0, -2650).
	/// </summary>
	private void InstantiateCards()
	{
		for(int i = 0;i < cardList.Count;i++)
		{
			GameObject InstantCard = cardList[i].CardObj;
			BoxCollider[] Cardcolliders = InstantCard.GetComponentsInChildren<BoxCollider>();
			foreach (var Cardcollider in Cardcolliders)
			{
				Cardcollider.enabled = false;
			}
			InstantCard.transform.parent = CardOyaObj.transform;
			InstantCard.transform.localPosition = new Vector3(0,0,0);
			InstantCard.transform.localPosition = MoveAngle(InstantCard.transform.localPosition,(i * (360 / cardList.Count) + -90), 2650);
			InstantCard.transform.LookAt(CardOyaObj.transform);
			InstantCard.SetActive(true);
		}
		// Raises and enlarges the cards by their world z, then marks the ring as laid out (scene
		// 1).
		SetCardTransform();
		scene++;
		
	}
	

	/// <summary>
	/// Waits until UIManager's selected-card list exists and MyPageUINew reports the same count. It
	/// then clones the first card of each kind as a detail template, destroys every source object,
	/// shows cardIndex and opens the view. Cards whose kind already has a template are skipped, and
	/// the loop stops once all three kinds exist.
	/// </summary>
	public IEnumerator DetailInit(int cardIndex = 0)
	{
		while(UIManager.GetInstance().getSelectCardListObjs() == null)
		{
			yield return null;
		}
		while(MyPageUINew.GetInstance().GetDetailCardCount() != UIManager.GetInstance().getSelectCardListObjs().Count)
		{
			yield return null;
		}
		List<UIBase_CardManager.CardObjData> detailCards = UIManager.GetInstance().getSelectCardListObjs();
		Material BaseTexture = UIManager.GetInstance().getUIBase_CardManager().GetUIBaseSleeveTexture();
		for(int i = 0 ; i < detailCards.Count ; i++)
		{
			GameObject Instantiated = null;
			GameObject SpecularObj  = null;
			GameObject SpecularSleeve = null;
			Material specularMaterial = null;
		
			Cute.ResourcesManager resourceMgr = Cute.Toolbox.ResourcesManager;

			// The kind comes from the data manager by card id; FIELD and CHANT_FIELD share one
			// template.
			m_CharType = GameMgr.GetIns().GetDataMgrIns().GetAllPrm(detailCards[i].ids).GetCharaType();
			if(FieldCardObj == null && (m_CharType == CardBasePrm.CharaType.FIELD || m_CharType == CardBasePrm.CharaType.CHANT_FIELD) ){
				// The clone starts with its skill text hidden and its cost and name shown, and its
				// card base gets the sleeve material and the global base pose.
				FieldCardObj = NGUITools.AddChild(CardDetailTweenObj,detailCards[i].CardObj.gameObject);
				
				Instantiated = FieldCardObj;
				Instantiated.gameObject.SetActive(true);
				Instantiated.name = "FieldCard";
				FieldCardNormal = Instantiated.transform;
				Field_Skill_Labels = FieldCardNormal.FindChild("SkillDisc(Clone)/Label").GetComponent<UILabel>();
				FieldCardNormal.FindChild("SkillDisc(Clone)").gameObject.SetActive(false);
				Field_CostLabels = FieldCardNormal.FindChild("Cost(Clone)/CostLabel").GetComponent<UILabel>();
				FieldCardNormal.FindChild("Cost(Clone)").gameObject.SetActive(true);
				Field_NameLabels = FieldCardNormal.FindChild("Name(Clone)/NameLabel").GetComponent<UILabel>();
				FieldCardNormal.FindChild("Name(Clone)").gameObject.SetActive(true);
				FieldCardNormal.FindChild("CardBase").GetComponent<MeshRenderer>().material = BaseTexture;
				Transform transCardBase = FieldCardNormal.FindChild("CardBase");
				transCardBase.localPosition = Global.CARD_BASE_POS;
				transCardBase.localRotation = Quaternion.Euler(Global.CARD_BASE_ROT);
				transCardBase.localScale = new Vector3(1.0f,1.0f,1.0f);
				if(transCardBase != null)
				{
					SpecularSleeve = transCardBase.FindChild("CardBase_Specular").gameObject;
				}
				SpecularObj = FieldCardNormal.FindChild ("SpecularField").gameObject;
				specularMaterial = resourceMgr.LoadObject<Material>(resourceMgr.GetAssetTypePath("FieldCardFrameSpecularMat",Cute.ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus,true) , true);
			}
			if(SpellCardObj == null && m_CharType == CardBasePrm.CharaType.SPELL)
			{
				SpellCardObj = NGUITools.AddChild(CardDetailTweenObj,detailCards[i].CardObj.gameObject);

				Instantiated = SpellCardObj;
				Instantiated.gameObject.SetActive(true);
				Instantiated.name = "SpellCard";
				SpellCardNormal = Instantiated.transform;
				Spel_Skill_Labels = SpellCardNormal.FindChild("SkillDisc(Clone)/Label").GetComponent<UILabel>();
				SpellCardNormal.FindChild("SkillDisc(Clone)").gameObject.SetActive(false);
				Spel_CostLabels = SpellCardNormal.FindChild("Cost(Clone)/CostLabel").GetComponent<UILabel>();
				SpellCardNormal.FindChild("Cost(Clone)").gameObject.SetActive(true);
				Spel_NameLabels = SpellCardNormal.FindChild("Name(Clone)/NameLabel").GetComponent<UILabel>();
				SpellCardNormal.FindChild("Name(Clone)").gameObject.SetActive(true);
				SpellCardNormal.FindChild("CardBase").GetComponent<MeshRenderer>().material = BaseTexture;
				Transform transCardBase = SpellCardNormal.FindChild("CardBase");
				transCardBase.localPosition = Global.CARD_BASE_POS;
				transCardBase.localRotation = Quaternion.Euler(Global.CARD_BASE_ROT);
				transCardBase.localScale = new Vector3(1.0f,1.0f,1.0f);
				if(transCardBase != null)
				{
					SpecularSleeve = transCardBase.FindChild("CardBase_Specular").gameObject;
				}
				SpecularObj = SpellCardNormal.FindChild ("SpecularSpell").gameObject;
				specularMaterial = resourceMgr.LoadObject<Material>(resourceMgr.GetAssetTypePath("SpellCardFrameSpecularMat",Cute.ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus,true) , true);
			}

			if(UnitCardObj == null && m_CharType == CardBasePrm.CharaType.NORMAL)
			{
				UnitCardObj = NGUITools.AddChild(CardDetailTweenObj,detailCards[i].CardObj.gameObject);
				
				Instantiated = UnitCardObj;
				Instantiated.gameObject.SetActive(true);
				Instantiated.name = "UnitCard";
				UnitCardNormal = Instantiated.transform;
				AtkLabels = UnitCardNormal.FindChild("Atk(Clone)/AtkLabel").GetComponent<UILabel>();
				AtkLabels.gameObject.SetActive(true);
				UnitCardNormal.FindChild("Atk(Clone)").gameObject.SetActive(true);
				LifeLabels = UnitCardNormal.FindChild("Life(Clone)/LifeLabel").GetComponent<UILabel>();
				UnitCardNormal.FindChild("Life(Clone)").gameObject.SetActive(true);
				CostLabels = UnitCardNormal.FindChild("Cost(Clone)/CostLabel").GetComponent<UILabel>();
				UnitCardNormal.FindChild("Cost(Clone)").gameObject.SetActive(true);
				NameLabels = UnitCardNormal.FindChild("Name(Clone)/NameLabel").GetComponent<UILabel>();
				UnitCardNormal.FindChild("Name(Clone)").gameObject.SetActive(true);
				Skill_Labels = UnitCardNormal.FindChild("SkillDisc(Clone)/Label").GetComponent<UILabel>();
				UnitCardNormal.FindChild("SkillDisc(Clone)").gameObject.SetActive(false);
				UnitCardNormal.FindChild("CardBase").GetComponent<MeshRenderer>().material = BaseTexture;
				Transform transCardBase = UnitCardNormal.FindChild("CardBase");
				transCardBase.localPosition = Global.CARD_BASE_POS;
				transCardBase.localRotation = Quaternion.Euler(Global.CARD_BASE_ROT);
				transCardBase.localScale = new Vector3(1.0f,1.0f,1.0f);
				if(transCardBase != null)
				{
					SpecularSleeve = transCardBase.FindChild("CardBase_Specular").gameObject;
				}
				SpecularObj = UnitCardNormal.FindChild ("SpecularUnit").gameObject;
				specularMaterial = resourceMgr.LoadObject<Material>(resourceMgr.GetAssetTypePath("UnitCardFrameSpecularMat",Cute.ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus,true) , true);
			}

			// These locals are reset on each pass, so the specular setup below only touches a
			// template created in this pass.
			if(SpecularSleeve != null)
			{
				SpecularSleeve.SetActive(true);
				SpecularSleeve.GetComponent<MeshRenderer>().sharedMaterial = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cardbase_s",Cute.ResourcesManager.AssetLoadPathType.SleeveSpecular,true),true) as Material;
			}
			if(SpecularObj != null)
			{
				SpecularObj.transform.localRotation = Quaternion.Euler(0f,180f,0f);
				// Assigns the material's shader again, looked up by its own name, before the
				// material goes onto the specular object.
				specularMaterial.shader = Shader.Find(specularMaterial.shader.name);
				SpecularObj.GetComponent<MeshRenderer>().material = specularMaterial;
				SpecularObj.SetActive(true);
				SpecularObj.layer = 18;
			}

			// Nothing was created for this card, because its kind already has a template.
			if(Instantiated == null)
			{
				continue;
			}
			Instantiated.transform.localPosition = new Vector3(0,0,0);
			Instantiated.transform.localScale = new Vector3(510f,510f,200f);
			// Faces the camera card, then turns 180 degrees about Y so that the front points at
			// it.
			Instantiated.transform.LookAt(CameraCard.transform);
			Instantiated.transform.eulerAngles=new Vector3(Instantiated.transform.eulerAngles.x,Instantiated.transform.eulerAngles.y + 180.0f,Instantiated.transform.eulerAngles.z);
			if(UnitCardObj != null && SpellCardObj != null && FieldCardObj != null)
			{
				break;
			}
		}
		// The selected-card objects are no longer needed once cloned; their entries in UIManager's
		// list are set to null as well.
		for(int i = 0 ; i < detailCards.Count ; i++)
		{
			GameObject.Destroy(detailCards[i].CardObj);
			detailCards[i] = null;
		}

		settingCard(cardIndex);

		// On the first load only, the home BGM restarts; its callback drops the Title view and may
		// show the unfinished-battle dialog before fading in. Later loads fade in at once.
		if (IsFirstLoad) {// フィールド上つくよみカードの汚染を抑えるため仕方なくここに置いた
			IsFirstLoad = false;
			
			GameMgr.GetIns ().GetSoundMgrIns ().Stop_Play_BGM (Bgm.BGM_TYPE.HOME, () => {
				UIManager.GetInstance().DestroyView(UIManager.ViewScene.Title);

				// isBattleChecked limits the dialog to one showing; a check_unfinished_battle of 0
				// shows nothing. Values 1 and 3 use the Battle_0410 title, while 2 and any other
				// value use Battle_0412 with the Battle_0401 text.
				if(!Wizard.Data.MyPage.isBattleChecked){
					Wizard.Data.MyPage.isBattleChecked = true;
					if(Wizard.Data.MyPage.data != null && Wizard.Data.MyPage.data.check_unfinished_battle != 0){
						var d = UIManager.GetInstance().CreateDialogClose(false);
						d.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
						switch(Wizard.Data.MyPage.data.check_unfinished_battle){
						case 1:
							d.SetTitleLabel(Wizard.Data.SystemText.Get("Battle_0410"));
							d.SetText(Wizard.Data.SystemText.Get("Battle_0402"), false);
							break;
						case 2:
							d.SetTitleLabel(Wizard.Data.SystemText.Get("Battle_0412"));
							d.SetText(Wizard.Data.SystemText.Get("Battle_0401"), false);
							break;
						case 3:
							d.SetTitleLabel(Wizard.Data.SystemText.Get("Battle_0410"));
							d.SetText(Wizard.Data.SystemText.Get("Battle_0413"), false);
							break;
						default:
							d.SetTitleLabel(Wizard.Data.SystemText.Get("Battle_0412"));
							d.SetText(Wizard.Data.SystemText.Get("Battle_0401"), false);
							break;
						}

					}
				}
				FadeOpen();

			}, 2.0f);
		} else {
			FadeOpen();
		}
	}

	/// <summary>
	/// Returns a copy of orig with all its properties but the cull-back unlit transparent shader;
	/// the assert catches Shader.Find returning nothing.
	/// </summary>
	Material createMaterialFor3DFont(Material orig)
	{
		Shader s = Shader.Find("Unlit/Transparent Colored (CullBack)");
		Debug.Assert (null != s);
		return new Material (orig) { shader = s };
	}

	/// <summary>
	/// Tells UIManager that the view scene is ready, with no callback.
	/// </summary>
	private void FadeOpen()
	{
		UIManager.GetInstance().OnReadyViewScene(true, null);
	}

	/// <summary>
	/// Resting local position of CameraCard, cached in Start.
	/// </summary>
	Vector3 CameraCardPos;
	/// <summary>
	/// True while at least one detail template exists.
	/// </summary>
	public bool canMyPageCardMove()
	{
		if(UnitCardObj == null && SpellCardObj == null && FieldCardObj == null)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Shows the card selected by cardMoveManager. It runs only after the ring is laid out (scene
	/// 1), and only when the index is non-negative and differs from oldIndex. oldIndex starts at 0,
	/// so a first selection of 0 is treated as already shown.
	/// </summary>
	public void mypageCardMove()
	{
		if(scene != 1)
		{
			return;
		}
		int nowSelIndex = cardMoveManager.getNowSelIndex();
		if(nowSelIndex <= -1)
		{
			return;
		}
		if(oldIndex == nowSelIndex)
		{
			return;
		}
		oldIndex = nowSelIndex;
		settingCard(nowSelIndex);
	}

	int oldIndex = 0;
	/// <summary>
	/// -1 before initCard, 0 while the ring is being built, and 1 once it is laid out.
	/// </summary>
	private int scene = -1;
	
	/// <summary>
	/// Points the detail panel at cardList[nowIndex], shows the template for that card's kind with
	/// its base stats, and hides the other templates. It then copies the ring card's materials onto
	/// that template. Indices at or past the end are ignored. The template for the card's kind must
	/// already exist, since it is used without a null check.
	/// </summary>
	private void settingCard(int nowIndex)
	{
		if(nowIndex >= cardList.Count)
		{
			return;
		}

		// 詳細
		int cardIds			= cardList[nowIndex].ids;
		CardDetail.UpdateCardData( cardIds );

		Wizard.CardMaster.CardParameter p = Wizard.CardMaster.GetInstance().GetCardParameterFromId(cardIds);
		m_CharType = p.CharType;

		if (m_CharType == CardBasePrm.CharaType.NORMAL){
			UnitCardObj.gameObject.SetActive(true);
			if(SpellCardObj != null){
				SpellCardObj.gameObject.SetActive(false);
			}
			if(FieldCardObj != null){
				FieldCardObj.gameObject.SetActive(false);
			}
			// Selecting a unit always shows its base stats, so the evolution toggle starts over.
			IsAfterEvo[nowIndex] = false;
			AtkLabels.text = cardList[nowIndex].Atks;
			LifeLabels.text = cardList[nowIndex].lifes;
			CostLabels.text = cardList[nowIndex].Cost;
			NameLabels.text = cardList[nowIndex].Names;
			
			Global.SetRepositionNameLabel(NameLabels, cardList[nowIndex].Names);
			
			Skill_Labels.text = Global.GetConvertWrapText(Skill_Labels, cardList[nowIndex].Skills);
		}else if (m_CharType == CardBasePrm.CharaType.SPELL){
			SpellCardObj.gameObject.SetActive(true);
			if(UnitCardObj != null){
				UnitCardObj.gameObject.SetActive(false);
			}
			if(FieldCardObj != null){
				FieldCardObj.gameObject.SetActive(false);
			}
			
			Spel_Skill_Labels.text = Global.GetConvertWrapText(Spel_Skill_Labels, cardList[nowIndex].Skills);
			Spel_NameLabels.text = cardList[nowIndex].Names;

			Global.SetRepositionNameLabel(Spel_NameLabels, cardList[nowIndex].Names);

			Spel_CostLabels.text = cardList[nowIndex].Cost;
		}else if (m_CharType == CardBasePrm.CharaType.FIELD || m_CharType == CardBasePrm.CharaType.CHANT_FIELD){
			FieldCardObj.gameObject.SetActive(true);
			if(UnitCardObj != null){
				UnitCardObj.gameObject.SetActive(false);
			}
			if(SpellCardObj != null){
				SpellCardObj.gameObject.SetActive(false);
			}
			
			Field_Skill_Labels.text = Global.GetConvertWrapText(Field_Skill_Labels, cardList[nowIndex].Skills);
			Field_NameLabels.text = cardList[nowIndex].Names;
			
			Global.SetRepositionNameLabel(Field_NameLabels, cardList[nowIndex].Names);
			
			Field_CostLabels.text = cardList[nowIndex].Cost;
		}
		Transform trans = cardList[nowIndex].CardObj.transform;
		MoveObj = null;
		int rarity = p.Rarity;

		LODGroup srcGroup = null;
		LODGroup dstGroup = null;
		switch (m_CharType)
		{
		case CardBasePrm.CharaType.FIELD: /* FALLTHROUGH */
		case CardBasePrm.CharaType.CHANT_FIELD:
			{
				MoveObj   = FieldCardObj.gameObject;
				srcGroup  = trans.GetComponent<LODGroup>();
				dstGroup  = FieldCardNormal.GetComponent<LODGroup>();
				break;
			}
		case CardBasePrm.CharaType.NORMAL:
			{
				MoveObj   = UnitCardObj.gameObject;
				srcGroup  = trans.GetComponent<LODGroup>();
				dstGroup  = UnitCardNormal.GetComponent<LODGroup>();
				break;
			}
		case CardBasePrm.CharaType.SPELL:
			{
				MoveObj   = SpellCardObj.gameObject;
				srcGroup  = trans.GetComponent<LODGroup>();
				dstGroup  = SpellCardNormal.GetComponent<LODGroup>();
				break;
			}
		default:
			{
				Debug.Assert(false);
				break;
			}
		}

		// Copies materials LOD by LOD over the template's LOD count. Each LOD must hold exactly
		// one renderer and the source needs at least as many LODs, so the template takes on the
		// ring card's art.
		LOD[] dstLODs = dstGroup.GetLODs();
		LOD[] srcLODs = srcGroup.GetLODs();
		for(int iLOD = 0,numLODs = dstLODs.Length;iLOD < numLODs;iLOD++){
			LOD Dstlod=dstLODs[iLOD];
			LOD Srclod=srcLODs[iLOD];
			Debug.Assert(Dstlod.renderers.Length == Srclod.renderers.Length && 1 == Dstlod.renderers.Length);
			Dstlod.renderers[0].sharedMaterials = Srclod.renderers[0].sharedMaterials;
		}

        MoveObj.transform.localPosition = Vector3.zero;
		moveDetail();
	}
	
	
	/// <summary>
	/// Cards whose world z is below -7.3 are raised and scaled up by an EaseOutCirc curve of their
	/// distance past that line. Other cards use 0, so they stay at y 0 with scale (80,80,64). An
	/// ease value of 0.5, for example, gives y 50 and scale (90,90,64).
	/// </summary>
	public void SetCardTransform()
	{
		float EaseAngle;
		for (int i = 0; i < cardList.Count; i++)
		{
			if(cardList[i].CardObj.transform.position.z < -7.3f)
			{
				EaseAngle = MotionUtils.GetEase(Mathf.Abs(cardList[i].CardObj.transform.position.z + 7.3f), MotionUtils.EaseType.EaseOutCirc);
			}
			else
			{
				EaseAngle = 0;
			}
			cardList[i].CardObj.transform.localPosition = new Vector3(cardList[i].CardObj.transform.localPosition.x,100.0f*EaseAngle,cardList[i].CardObj.transform.localPosition.z);
			cardList[i].CardObj.transform.localScale = CardListScaleNormal + (CardListScaleBig - CardListScaleNormal) * EaseAngle;
		}
	}
	
	private void moveDetail()
	{
	}

	/// <summary>
	/// カードを回転させるアニメーションを再生
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	/// <param name='isRightRotate'>
	/// If set to <c>true</c> 右回転かどうか.
	/// </param>
	public void PlayCardRotationAnime(int index, bool isRightRotate){
		StartCoroutine(RunCardRotationAnime(index, isRightRotate));
	}
	
	/// <summary>
	/// Resets the detail card's angle and waits one frame. It then snaps the detail parent to -90
	/// degrees about Y for a right turn, or +90 for a left turn, and tweens it back to 0 over 1.5 s
	/// with easeOutExpo, keeping its X and Z angles.
	/// </summary>
	private IEnumerator RunCardRotationAnime(int index, bool isRightRotate){
		CardDetail.ResetAngleCardObj();
		yield return null;

		if(isRightRotate){
			CardDetailTweenObj.transform.rotation = Quaternion.Euler(new Vector3(CardDetailTweenObj.transform.eulerAngles.x, -CARD_ROTATION_ANIM_ANGLE_Y, CardDetailTweenObj.transform.eulerAngles.z));
			iTween.RotateTo(CardDetailTweenObj.gameObject, iTween.Hash(
					"y"         ,  0f,
					"time"      ,  CARD_ROTATION_ANIM_TIME,
					"easetype"  ,  iTween.EaseType.easeOutExpo
			));
		}
		else{
			CardDetailTweenObj.transform.rotation = Quaternion.Euler(new Vector3(CardDetailTweenObj.transform.eulerAngles.x, +CARD_ROTATION_ANIM_ANGLE_Y, CardDetailTweenObj.transform.eulerAngles.z));
			iTween.RotateTo(CardDetailTweenObj.gameObject, iTween.Hash(
					"y"         ,  0f,
					"time"      ,  CARD_ROTATION_ANIM_TIME,
					"easetype"  ,  iTween.EaseType.easeOutExpo
			));
		}
	}

	/// <summary>
	/// For a card that isEvo accepts, toggles the unit template between evolved and base stats and
	/// flips IsAfterEvo. Evolved text comes from the Evo_ lists and base text from the plain lists,
	/// both filled in initCard.
	/// </summary>
	public void ChangeEvoDisplay(int index)
	{
		if(isEvo(index) == false)
		{
			return;
		}
		if(index >= Evo_Costs.Count)
		{
			return;
		}
		if(index <= -1)
		{
			return;
		}
		// Works on the unit template only, since isEvo passes nothing but unit cards. The material
		// array read from LOD 0 is edited and reused for every LOD, so each renderer needs at
		// least three material slots.
		LODGroup srcGroup = UnitCardNormal.GetComponent<LODGroup>();
		LOD[] srcLODs = srcGroup.GetLODs();
		Material[] TempMaterials = srcLODs[0].renderers[0].materials;
		//1がオリジナル、0が進化後
		if(IsAfterEvo[index] == false)
		{
			IsAfterEvo[index] = true;
			CostLabels.text = Evo_Costs[index];
			LifeLabels.text = Evo_lifes[index];
			for(int i =0; i < 5; i++)
			{
				Skill_Labels.text = Global.GetConvertWrapText(Skill_Labels, Evo_Skills[index]);
			}
			AtkLabels.text = Evo_Atks[index];
			NameLabels.text = Evo_Names[index];
			// Material slot 1 takes the card art from FindCardMaterial; the base-stat branch below
			// passes false as its last argument.
			TempMaterials[1] = Cute.Toolbox.ResourcesManager.FindCardMaterial(cardList[index].ids , Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial);
		}
		else
		{
			IsAfterEvo[index] = false;
			CostLabels.text = Costs[index];
			LifeLabels.text = lifes[index];
			for(int i =0; i < 5; i++)
			{
				Skill_Labels.text = Global.GetConvertWrapText(Skill_Labels, Skills[index]);
			}
			AtkLabels.text = Atks[index];
			NameLabels.text = Names[index];
			TempMaterials[1] = Cute.Toolbox.ResourcesManager.FindCardMaterial(cardList[index].ids , Cute.ResourcesManager.AssetLoadPathType.UnitCardMaterial, false);
		}
		// Each LOD renderer keeps its own slot-0 material, receives slot 1 from above, and has
		// slot 2 tinted with the card's clan icon colour.
		foreach (LOD Srclod in srcLODs)
		{
			Debug.Assert(1 == Srclod.renderers.Length);
			Renderer render = Srclod.renderers[0];
			TempMaterials[0] = render.materials[0];
			render.materials = TempMaterials;
			render.materials[2].color = ClassCharaPrm.GetClassIconColor(Clans[index]);
		}
	}
	/// <summary>
	/// Bounds-checked read of IsAfterEvo; a null list or an out-of-range index gives false.
	/// </summary>
	public bool			IsAfterEvolution(int index)
	{
		if(IsAfterEvo == null || index >= IsAfterEvo.Count || index < 0)
		{
			return false;
		}
		return IsAfterEvo[index];
	}

    /// <summary>
    /// Same guard for EvolOk, so this also returns false before initCard has run.
    /// </summary>
    public bool isEvo(int index)
    {
        if (EvolOk == null || (index >= EvolOk.Count) || (index <= -1))
        {
            return false;
        }
        return EvolOk[index];
    }

	/// <summary>
	/// Offsets my by speed units in the XZ plane at angle degrees and keeps y. Angle 0 points along
	/// +x and -90 along -z; for example, (0,0,0) with -90 and 2650 gives (0,0,-2650).
	/// </summary>
	private Vector3 MoveAngle(Vector3 my, float angle, float speed)
	{
		float x = Mathf.Cos(angle * Mathf.PI / 180) * speed;
		float z = Mathf.Sin(angle * Mathf.PI / 180) * speed;
		Vector3 movePos = new Vector3(my.x + x, my.y, my.z + z);
		return movePos;
	}
	
	/// <summary>
	/// Returns the direction from my to target in the XZ plane in degrees, matching MoveAngle's
	/// convention: a target at (0,0,-2650) from the origin gives -90.
	/// </summary>
	private float getTargetAngle(Vector3 my, Vector3 target){
		float rad = (float)Mathf.Atan2(target.z - my.z, target.x - my.x);
		float angle = (float)(rad * 180 / Mathf.PI);
		return angle;
	}

	public List<UIBase_CardManager.CardObjData> getCardList()
	{
		return cardList;
	}

	/// <summary>
	/// Destroys every ring card object, nulls the entries of the list obtained from UIManager and
	/// starts a new empty list; cardList must not be null. Only the unit and spell templates are
	/// destroyed and cleared here. When called from initCard, the field template is destroyed later
	/// in that method.
	/// </summary>
	public void cardAllDelete()
	{
		foreach(var obj in cardList)
		{
			GameObject.Destroy(obj.CardObj);
		}
		for(int i = 0 ; i < cardList.Count; i++)
		{
			cardList[i] = null;
		}
		cardList = new List<UIBase_CardManager.CardObjData>();
		Destroy(UnitCardObj);
		UnitCardObj = null;
		Destroy(SpellCardObj);
		SpellCardObj = null;
	}

	/// <summary>
	/// Places CameraCard 2000 units above its cached rest position and tweens it back down in local
	/// space over 0.3 s.
	/// </summary>
	public void MoveInCameraCard()
	{
		CameraCard.transform.localPosition = CameraCardPos + (Vector3.up * 2000f);
		iTween.MoveTo(CameraCard.gameObject, iTween.Hash(
				"position"      , CameraCardPos,
				"time"          , 0.3f,
				"islocal"       , true,
				"easetype"      , iTween.EaseType.easeOutExpo
				));
	}
	/// <summary>
	/// Source of the selected ring index that mypageCardMove reads.
	/// </summary>
	[SerializeField]
	private MyPageCharaMenu cardMoveManager;

	/// <summary>
	/// Object that the detail templates turn to face; its rest position is cached in Start.
	/// </summary>
	[SerializeField]
	private GameObject CameraCard;
}
