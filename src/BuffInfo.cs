/// <summary>
/// Immutable pair of two strings, assigned only by the constructor and readable afterwards.
/// </summary>
public class BuffInfo
{
    public string m_atachChara { get; private set; }
    public string m_atachBuff { get; private set; }

    public BuffInfo(string atachChara , string atachBuff)
    {
        m_atachChara = atachChara;
        m_atachBuff = atachBuff;
    }
}
