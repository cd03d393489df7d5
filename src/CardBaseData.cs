/*
 * Holds a battle card's base attack, life and EP, and derives the current values by applying
 * ordered modifier lists to those bases. Life exists twice: GetLife and GetMaxLife recompute it
 * from m_baseLife and the life modifiers, while the Life property caches the last value pushed by
 * SetLife, DamageLife or HealLife and raises OnLifeChange when that value changes. Damage and
 * heals are recorded as life modifiers, so a life modifier flagged IsClearBeforeModifier also
 * discards them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class CardBaseData
{
	public enum CardFrameType {
		NORMAL     = 0, // 通常
		SPECIAL    = 1, // スペシャル
		EVENT      = 2  // イベント
	}

	/// <summary>
	/// One buff entry: the source card, its name, the skill text taken from its BuffText and that
	/// text's index; the defaults of -1 and empty strings stay until addBuffData fills them.
	/// </summary>
	public class BuffData {
		public BattleCardBase BuffCard = null;
		public string buffSkillName = string.Empty;
		public string buffCardName  = string.Empty;
		public int    skillIndex    = -1;

		public BuffData() {}
	}

	private List<BuffData> buffList;
	/// <summary>
	/// m_baseLife stays 0, so with no modifiers GetLife and GetMaxLife return 0 until SetBaseLife
	/// is called; base EP starts at 1.
	/// </summary>
	public CardBaseData()
	{
		Life = 0;
		m_baseOffense = 0;
		m_baseEp	  = 1;
		buffList = new List<BuffData>();
	}

    /// <summary>
    /// Raised with (old, new) only when the Life setter changes the cached value; CopyToBaseData
    /// writes m_life directly and raises nothing.
    /// </summary>
    public event Action<int, int> OnLifeChange;
	/// <summary>
	/// ライフ
	/// </summary>
	private int Life {
        get {
            return m_life;
        }
        set {
            int before = m_life;
            m_life = value;
            if(before != m_life) {
                if (OnLifeChange != null) {
                    OnLifeChange(before, m_life);
                }
            }
        }
    }
    private int m_life;
    protected int m_baseOffense;
	private int m_baseLife;
	private int m_baseEp;
	private readonly List<ICardOffenseModifier> m_offenseModifierList = new List<ICardOffenseModifier>();
	private readonly List<ICardLifeModifier> m_lifeModifierList       = new List<ICardLifeModifier>();
	private readonly List<ICardEpModifier> m_epModifierList           = new List<ICardEpModifier>();

	/// <summary>
	/// カードのタイプをintからenumに変換する
	/// </summary>
	/// <returns>The card type to card type enum.</returns>
	public static CardFrameType TranslateToCardFrameType( int cardframetypeint ){
		// The input is one above the enum's numeric value: 1 gives NORMAL, 2 gives SPECIAL, 3
		// gives EVENT; any other number, including 0, gives NORMAL.
		switch( cardframetypeint ){
		case 1:
			return CardFrameType.NORMAL;
		case 2:
			return CardFrameType.SPECIAL;
		case 3:
			return CardFrameType.EVENT;
		default:
			return CardFrameType.NORMAL;
		}
	}

	/// <summary>
	/// ライフを設定
	/// </summary>
	/// <param name="life">Life.</param>
	public void SetLife( int life ) {
		// With a maximum of 5, a value of 8 is cached as 5 and 0 or -2 as 1. Only the cached Life
		// changes; no modifier is added, so GetLife does not see the change.
		if(life > GetMaxLife()) {
			Life = GetMaxLife();
			return;
		}

		if(life >= 1) {
			Life = life;
		}
		else {
			Life = 1;
		}
	}

	public void SetBaseLife( int baseLife ) {
		m_baseLife = baseLife;
	}

    public void SetBaseAtk(int atk) {
        m_baseOffense = atk;
    }

	/// <summary>
	/// ライフを減らす
	/// </summary>
	/// <param name="damage">ライフを減らす数値</param>
	public void DamageLife( int damage ){
        // Damage is kept as a modifier, so every later GetLife keeps applying it; the cache is
        // then refreshed from the full recomputation, firing OnLifeChange.
        AddLifeModifier(new DamageCardParameterModifier(damage));
        Life = GetLife();
	}

	/// <summary>
	/// ライフを回復する
	/// </summary>
	/// <param name="healAmount">ライフを回復する数値</param>
	public void HealLife( int healAmount){
        AddLifeModifier(new HealCardParameterModifier(healAmount));
        var maxLife = GetMaxLife();
        var currentLife = GetLife();
        if(currentLife > maxLife) {
            currentLife = maxLife;
        }
        Life = currentLife;
	}
	
	/// <summary>
	/// ライフの値を取得
	/// </summary>
	/// <returns>The life.</returns>
	public int GetLife(){
        // Applies every life modifier in order, passing each the running max, the running life and
        // the untouched base, and clamps life to the running max after each step. A modifier that
        // lowers max to 3 drops a life of 5 to 3 before the next one runs. With no modifiers, the
        // base is returned.
        var maxLife = m_baseLife;
        var currentLife = m_baseLife;
        var baseLife = m_baseLife;
        foreach(var modifier in m_lifeModifierList) {
            maxLife = modifier.CalcMaxLife(maxLife);
            currentLife = modifier.CalcLife(currentLife, baseLife);
            currentLife = Math.Min(currentLife, maxLife);
        }
        return currentLife;
	}

    public int GetMaxLife() {
	    var currentMaxLife = m_baseLife;
        foreach(var modifier in m_lifeModifierList) {
            currentMaxLife = modifier.CalcMaxLife(currentMaxLife);
        }
        return currentMaxLife;
    }

    public int GetBaseLife() {
        return m_baseLife;
    }

	/// <summary>
	/// 攻撃力を取得
	/// </summary>
	/// <returns>The atk.</returns>
	public int GetAtk(){
        // Applies the modifiers in order and floors the result at 0, so a base of 2 driven to -1
        // reports 0.
        var offense = m_baseOffense;
        foreach (var modifier in m_offenseModifierList) {
            offense = modifier.CalcOffense(offense);
        }
        return Math.Max(0, offense);
	}

    public int GetBaseAtk() {
        return m_baseOffense;
    }

    public void AddOffenseModifier(ICardOffenseModifier modifier) {
        // A flagged modifier drops all earlier offense modifiers, so it starts from the bare base
        // attack; modifiers added later still stack on top of it.
        if (modifier.IsClearBeforeModifier) {
            m_offenseModifierList.Clear();
        }
        m_offenseModifierList.Add(modifier);
    }

    public void RemoveOffenseModifier(ICardOffenseModifier modifier) {
        m_offenseModifierList.Remove(modifier);
    }


    public void AddLifeModifier(ICardLifeModifier modifier) {
        if (modifier.IsClearBeforeModifier) {
            m_lifeModifierList.Clear();
        }
        m_lifeModifierList.Add(modifier);
    }

    public void RemoveLifeModifier(ICardLifeModifier modifier) {
        m_lifeModifierList.Remove(modifier);
    }

    public void ClearParameterModifier() {
        m_offenseModifierList.Clear();
        m_lifeModifierList.Clear();
    }

    public void AddEpModifier(ICardEpModifier modifier) {
        if (modifier.IsClearBeforeModifier) {
            m_epModifierList.Clear();
        }
        m_epModifierList.Add(modifier);
    }

    public void RemoveEpModifier(ICardEpModifier modifier) {
        m_epModifierList.Remove(modifier);
    }

    /// <summary>
    /// EP of card.
    /// </summary>
    public int GetEp() {
        var currentEp = m_baseEp;
        foreach (var modifier in m_epModifierList) {
            currentEp = modifier.CalcEp(currentEp);
        }
        return Math.Max(0, currentEp);
    }

    public void addBuffData(BattleCardBase BuffCard, int skillIndex) {
		// A null source card is ignored. skillIndex must index into BuffText, because ElementAt
		// throws ArgumentOutOfRangeException otherwise.
		if (BuffCard == null) {
			return;
		}
		Wizard.CardMaster.CardParameter parameter = BuffCard.BaseParameter;
		BuffData buff = new BuffData();
		buff.buffSkillName = parameter.BuffText.ElementAt(skillIndex);
		buff.buffCardName = parameter.CardName;
		buff.BuffCard = BuffCard;
		buff.skillIndex = skillIndex;

		buffList.Add(buff);
	}

	private void removeBuffData(BattleCardBase BuffCard, int skillIndex) {
		buffList.RemoveAll(delegate(BuffData buff)
		{
			return buff.BuffCard == BuffCard && buff.skillIndex == skillIndex;
		});
	}

	public List<BuffData> getBuffData() {
		return buffList;
	}


    public void CopyToBaseData(CardBaseData target) {
        // The target's own modifiers are kept, and these ones are appended after them; the
        // modifier objects end up shared by both cards. Buff entries and event handlers are not
        // copied.
        target.m_life = this.m_life;
        target.m_baseOffense = this.m_baseOffense;
        target.m_baseLife = this.m_baseLife;
        target.m_baseEp = this.m_baseEp;
        target.m_offenseModifierList.AddRange(this.m_offenseModifierList);
        target.m_lifeModifierList.AddRange(this.m_lifeModifierList.ToList());
        target.m_epModifierList.AddRange(this.m_epModifierList.ToList());
    }
}
