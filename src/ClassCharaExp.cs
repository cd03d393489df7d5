/// <summary>
/// A level record holding the experience needed and the running total.
/// </summary>
public class ClassCharaExp:HeaderData
{
	public int level;
	public int necessary_exp;
	public int accumulate_exp;
}
