// A leader's life changed by addLife (negative for damage).
public class RegisterPlayerParameter : RegisterActionBase
{
	public readonly int addLife;
	public readonly bool isSelf;

	public RegisterPlayerParameter(int addLife, bool isSelf)
	{
		this.addLife = addLife;
		this.isSelf = isSelf;
	}
}
