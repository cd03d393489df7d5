// Adds a fixed amount to the evolution points a card needs.
public class EpAddModifier : ICardEpModifier
{
	private readonly int m_ep;

	public EpAddModifier(int ep)
	{
		m_ep = ep;
	}

	public bool IsClearBeforeModifier
	{
		get { return false; }
	}

	public int CalcEp(int ep)
	{
		return ep + m_ep;
	}
}
