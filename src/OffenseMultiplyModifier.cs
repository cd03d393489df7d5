/// <summary>
/// Scales offense and max offense by one integer factor, so factor 2 turns 3 into 6, and never asks
/// to clear earlier modifiers.
/// </summary>
public class OffenseMultiplyModifier : ICardOffenseModifier
{
	public OffenseMultiplyModifier(int multipli)
	{
		this._multipli = multipli;
	}

	public bool IsClearBeforeModifier
	{
		get
		{
			return false;
		}
	}

	public int CalcOffense(int offense)
	{
		return offense * this._multipli;
	}

	public int CalcMaxOffense(int baseOffense)
	{
		return baseOffense * this._multipli;
	}

	private readonly int _multipli;
}
