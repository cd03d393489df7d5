/*
 * Builds the server message for a card effect that applies to the whole board, and counts how a
 * card's move changes the number of cards on the board. A caller creates it with a card index,
 * effect type, amount and side, calls SetOptionData for a changeDragon effect, and then
 * MakeSendData turns the stored fields into a dictionary keyed by strings. The static Clac methods
 * get a +1, -1 or 0 from GetAddFieldCardNum and return it only when the card's current skills
 * include a qualifying skill that targets hand cards.
 */
using System.Collections.Generic;

/// <summary>
/// ターンエンドでガストにのるカードの効果
/// </summary>
public class RegisterFieldAllEffectCard : RegisterActionBase
{
	/// <summary>
	/// The effect type is sent as its name through ToString, so renaming a member changes the value
	/// the server receives.
	/// </summary>
	public enum FieldAllEffectCardType
	{
		halfCost,
		changeDragon,
	}

	public class OptionData
	{
		public OptionData(int id, int cost, int charaType, int tribe, int clan)
		{
			CardId = id;
			Cost = cost;
			CharaType = charaType;
			Tribe = tribe;
			Clan = clan;
		}
		public int CardId { get; private set; }
		public int Cost { get; private set; }
		public int CharaType { get; private set; }
		public int Tribe { get; private set; }
		public int Clan { get; private set; }
	}

	private int _cardIndex;
	private FieldAllEffectCardType _fieldType;
	private int _addNum;
	private bool _isSelf;
	/// <summary>
	/// Stays null until SetOptionData runs, and is read only for changeDragon.
	/// </summary>
	private OptionData _optionData;

	public RegisterFieldAllEffectCard(int index, FieldAllEffectCardType type, int add, bool isSelf)
	{
		_cardIndex = index;
		_fieldType = type;
		_addNum = add;
		_isSelf = isSelf;
		_optionData = null;
	}

    public override Dictionary<string, object> MakeSendData()
    {
		var paramData = new Dictionary<string, object>();
		paramData.Add(RealTimeNetworkBattleAgent.FieldAllEffectCardParamater.idx.ToString(), _cardIndex);
		paramData.Add(RealTimeNetworkBattleAgent.FieldAllEffectCardParamater.type.ToString(), _fieldType.ToString());
		paramData.Add(RealTimeNetworkBattleAgent.FieldAllEffectCardParamater.add.ToString(), _addNum);

		// Only changeDragon adds the nested option dictionary, so SetOptionData must be called
		// before this; otherwise _optionData is null when its fields are read.
		if (_fieldType == FieldAllEffectCardType.changeDragon)
		{
			var optionParam = new Dictionary<string, object>();
			optionParam.Add(RealTimeNetworkBattleAgent.ChangeListParameter.card_id.ToString(), _optionData.CardId);
			optionParam.Add(RealTimeNetworkBattleAgent.ChangeListParameter.cost.ToString(), _optionData.Cost);
			optionParam.Add(RealTimeNetworkBattleAgent.ChangeListParameter.char_type.ToString(), _optionData.CharaType);
			optionParam.Add(RealTimeNetworkBattleAgent.ChangeListParameter.tribe.ToString(), _optionData.Tribe);
			optionParam.Add(RealTimeNetworkBattleAgent.ChangeListParameter.clan.ToString(), _optionData.Clan);

			paramData.Add(RealTimeNetworkBattleAgent.FieldAllEffectCardParamater.option.ToString(), optionParam);
		}
		// The side is sent as an integer flag: 1 for self and 0 otherwise.
		paramData.Add(RealTimeNetworkBattleAgent.FieldAllEffectCardParamater.isSelf.ToString(), (_isSelf ? 1 : 0));
		
		return paramData;
	}

	public void SetOptionData(int id, int cost, int charaType, int tribe, int clan)
	{
		_optionData = new OptionData(id, cost, charaType, tribe, clan);
	}

	public static int ClacAddFieldCostHalfCard(
		BattleCardBase	skillCard,
		RealTimeNetworkBattleAgent.NetworkCardPlaceState	fromStatus,
		RealTimeNetworkBattleAgent.NetworkCardPlaceState	toStatus
	)
	{
		// 場にカードが+1 or -1カードの増減
		int ret_value = GetAddFieldCardNum(fromStatus, toStatus);

		SkillCollectionBase skillCollectionBase = null;

		// An evolved card is checked against its evolution skills instead of its base skills.
		if (skillCard.IsEvolution == true)
		{
			skillCollectionBase	= skillCard.EvolutionSkills;
		}
		else
		{
			skillCollectionBase	= skillCard.Skills;
		}

		// The first skill that passes all checks decides the result; if none passes, 0 is returned
		// even when the board count changed. For example, a card with such a skill moving from
		// Hand to Field returns 1.
		foreach(SkillBase skillBase in skillCollectionBase)
		{
			Skill_cost_change skillCostChange	= (skillBase as Skill_cost_change);
			if (skillCostChange == null)
			{
				continue;
			}

			// コスト半減のスキル継続時間
			if (skillCostChange.IsHalfCostSkill() == false)
			{
				continue;
			}

			// 手札のカードが対象
			if((skillBase.ApplyingTargetFilter is SkillTargetHandFilter) != true)
			{
				continue;
			}

			// 自分か、相手のどちらか、もしくは両方にかかるスキルの場合
			if((skillBase.ApplyBattlePlayerFilter is BothBattlePlayerFilter) != true)
			{
				continue;
			}

			// Reached only for a half-cost change aimed at hand cards whose player filter is
			// BothBattlePlayerFilter; skills aimed at one side were skipped above.
			return ret_value;
		}
		return 0;
	}

	public static int ClacAddField_InHandCardMetamorphose(
		BattleCardBase skillCard,
		RealTimeNetworkBattleAgent.NetworkCardPlaceState fromStatus,
		RealTimeNetworkBattleAgent.NetworkCardPlaceState toStatus
		)
	{
		// 場にカードが+1 or -1カードの増減
		int ret_value = GetAddFieldCardNum(fromStatus, toStatus);

		SkillCollectionBase skillCollectionBase = null;
		if (skillCard.IsEvolution == true)
		{
			skillCollectionBase = skillCard.EvolutionSkills;
		}
		else
		{
			skillCollectionBase = skillCard.Skills;
		}

		// Uses the same skill-set choice as ClacAddFieldCostHalfCard, but IsInHandCardMetamorphose
		// is the test.
		foreach (SkillBase skillBase in skillCollectionBase)
		{
			if( IsInHandCardMetamorphose( skillBase ) == false )
			{
				continue;
			}
			return ret_value;
		}
		return 0;
	}

	/// <summary>
	/// True only for a Skill_metamorphose that has a non-null OnResidentStart and a
	/// SkillTargetInHandCardFilter target filter.
	/// </summary>
	public static bool IsInHandCardMetamorphose( SkillBase skill )
	{
		Skill_metamorphose	skillMetamorphose	= (skill as Skill_metamorphose);
		if (skillMetamorphose == null)
		{
			return false;
		}

		// 全体に適用されるスキル
		if( skill.OnResidentStart == null)
		{
			return false;
		}

		// 手札のカードが対象であること
		if( (skill.ApplyingTargetFilter is SkillTargetInHandCardFilter) == false)
		{
			return false;
		}
		return true;
	}

	private static int GetAddFieldCardNum( RealTimeNetworkBattleAgent.NetworkCardPlaceState fromStatus, RealTimeNetworkBattleAgent.NetworkCardPlaceState toStatus )
	{
		int ret_value = 0;
		// Stock or Hand to Field gives 1, and Field to any other place gives -1. Field to Field, a
		// Stock or Hand move that does not reach Field, and any other starting place all give 0.
		switch (fromStatus)
		{
			// ストック、手札からの移動
			case RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock:
			case RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand:
				if (toStatus != RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field)
				{
					// ストック、手札から、場に出たわけではない
					return 0;
				}
				// 場にプラス計上
				ret_value	= 1;
				break;

			// 場から出て行くカード
			case RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field:
				if (toStatus == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field)
				{
					// 場が変わった
					return 0;
				}
				// 場にマイナス計上
				ret_value	= -1;
				break;

		}
		return ret_value;
	}
}
