/// <summary>
/// Scales life and max life by one integer factor, so factor 3 turns 4 into 12; CalcLife ignores
/// its max-life argument.
/// </summary>
public class LifeMultiplyModifier : ICardLifeModifier
{
	public LifeMultiplyModifier(int multipli)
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

	public int CalcLife(int baseLife, int baseMaxLife)
	{
		return baseLife * this._multipli;
	}

	public int CalcMaxLife(int baseMaxLife)
	{
		return baseMaxLife * this._multipli;
	}

	private readonly int _multipli;
}
