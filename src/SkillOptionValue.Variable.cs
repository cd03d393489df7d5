// The other part of SkillOptionValue: resolves a value text through the variable table and the battle-state expressions.
public partial class SkillOptionValue
{
	// Plain text stays as it is; a set variable gives its value; a {…} expression is evaluated when battle state is attached.
	public string GetVariableValue(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		string name = ConvertNewVariableName(text.Trim());
		string value;
		if (m_variableDictionary.TryGetValue(name, out value))
		{
			return value;
		}
		int result;
		if (m_filterVariable != null && SkillFilterVariable.IsExpression(name) && m_filterVariable.TryGetValue(name, out result))
		{
			return result.ToString();
		}
		return text.Trim();
	}
}
