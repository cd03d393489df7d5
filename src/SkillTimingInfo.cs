/*
 * Precomputes which trigger handlers a card's skills provide, so callers can test one boolean
 * instead of scanning every skill. The flags are readonly and set once in the constructor, so a
 * changed skill list needs a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillTimingInfo
{
    public readonly bool IsWhenPlay;
    public readonly bool IsWhenDestroy;
    public readonly bool IsWhenDestroyOther;
    public readonly bool IsWhenNecromance;
    public readonly bool IsResident;
    public readonly bool IsHandResident;
    public readonly bool IsBeforeAttack;
    public readonly bool IsSelfTurnStart;
    public readonly bool IsSelfTurnEnd;
    public readonly bool IsOpponentTurnStart;
    public readonly bool IsOpponentTurnEnd;
    public readonly bool IsDisCard;
    public readonly bool IsWhenEvolve;
    public readonly bool IsWhenPlayOther;
    public readonly bool IsWhenSummonOther;
    public readonly bool IsWhenSpellCharge;
    public readonly bool IsInPlayLesserHalfLife;
    public readonly bool IsInPlayGreaterHalfLife;
    public readonly bool IsHandLesserHalfLife;
    public readonly bool IsHandGreaterHalfLife;
    public readonly bool IsInPlayAwake;
    public readonly bool IsInPlayNotAwake;
    public readonly bool IsHandAwake;
    public readonly bool IsHandNotAwake;
    public readonly bool IsSelfInPlayChange;
    public readonly bool IsOpponentInPlayChange;
    public readonly bool IsSelfInHand;

    /// <summary>
    /// Each flag is true when at least one skill in the list has a non-null delegate for the
    /// matching handler, and an empty list makes these flags false. A null list makes Any throw
    /// ArgumentNullException, and a null element throws NullReferenceException inside the lambda.
    /// Each flag scans the list again, so the cost grows with list length times the number of
    /// flags.
    /// </summary>
    public SkillTimingInfo(List<SkillBase> skillList)
    {
        IsWhenPlay = skillList.Any(s => s.OnWhenPlayStart != null);
        IsWhenDestroy = skillList.Any(s => s.OnWhenDestroyStart != null);
        IsWhenDestroyOther = skillList.Any(s => s.OnWhenDestroyOtherStart != null);
        // Unlike its neighbours, this flag reads OnWhenNecromance, a member without the Start
        // suffix.
        IsWhenNecromance = skillList.Any(s => s.OnWhenNecromance != null);
        IsResident = skillList.Any(s => s.OnResidentStart != null);
        IsHandResident = skillList.Any(s => s.OnHandResidentStart != null);
        IsBeforeAttack = skillList.Any(s => s.OnBeforeAttackStart != null);
        IsSelfTurnStart = skillList.Any(s => s.OnSelfTurnStartStart != null);
        IsSelfTurnEnd = skillList.Any(s => s.OnSelfTurnEndStart != null);
        IsOpponentTurnStart = skillList.Any(s => s.OnOpponentTurnStartStart != null);
        IsOpponentTurnEnd = skillList.Any(s => s.OnOpponentTurnEndStart != null);
        IsDisCard = skillList.Any(s => s.OnDisCardStart != null);
        IsWhenEvolve = skillList.Any(s => s.OnWhenEvolveStart != null);
        IsWhenPlayOther = skillList.Any(s => s.OnWhenPlayOtherStart != null);
        IsWhenSummonOther = skillList.Any(s => s.OnWhenSummonOtherStart != null);
        IsWhenSpellCharge = skillList.Any(s => s.OnWhenSpellChargeStart != null);
        IsSelfInPlayChange = skillList.Any(s => s.OnSelfInPlayChangeStart != null);
        IsOpponentInPlayChange = skillList.Any(s => s.OnOpponentInPlayChangeStart != null);
        // IsSelfInHand comes from OnInHandStart, so the field and handler names differ.
        IsSelfInHand = skillList.Any(s => s.OnInHandStart != null);
    }
}
