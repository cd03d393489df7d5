// Sets the evolution points a card needs; earlier ep modifiers are dropped.
public class EpSetModifier : ICardEpModifier
{
	private readonly int m_ep;

	public EpSetModifier(int ep)
	{
		m_ep = ep;
	}

	public bool IsClearBeforeModifier
	{
		get { return true; }
	}

	public int CalcEp(int ep)
	{
		return m_ep;
	}
}
