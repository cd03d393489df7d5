// The number of field cards that halve hand costs changed by halfNum.
public class RegisterHalfCostCard : RegisterFieldAllEffectCard
{
	public readonly int halfNum;

	public RegisterHalfCostCard(int halfNum)
		: base(-1, FieldAllEffectCardType.halfCost, halfNum, true)
	{
		this.halfNum = halfNum;
	}
}
