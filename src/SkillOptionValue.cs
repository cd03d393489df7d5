/*
 * Reads a skill option string into named content entries once, then looks up values by tag name as
 * text or whole numbers. GetString finds the single entry with a given name and passes its value
 * through GetVariableValue. GetInt builds on GetString and ParseInt, which evaluates plain
 * integers, variable names or simple arithmetic. Callers fill and clear a name-to-value variable
 * table, and can attach battle state, which changes how ConvertNewVariableName maps names.
 */
#define USE_DBGSYS

using System;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public partial class SkillOptionValue
{
    public const string VARIABLE_PLAY_COUNT = "PLAY_COUNT";// プレイヤープレイ回数
    public const string VARIABLE_HAND_COUNT = "HAND_COUNT";// 手札枚数
    public const string VARIABLE_HAND_SPACE_COUNT = "HAND_SPACE_COUNT";// 手札置ける余裕
    public const string VARIABLE_CHANT_COUNT = "CHANT_COUNT";// 配置されているマジック枚数
    public const string VARIABLE_CHARGE_COUNT = "CHARGE_COUNT";// チャージ枚数
    public const string VARIABLE_DROP_COUNT = "DROP_COUNT";// ドロップ枚数
    public const string VARIABLE_RETURN_COUNT = "RETURN_COUNT";// 手札に戻されたマジック枚数
    public const string VARIABLE_INPLAY_ME_COUNT = "INPLAY_ME_COUNT";// 配置されているビギナーの数 
    public const string VARIABLE_INPLAY_OP_COUNT = "INPLAY_OP_COUNT";// 配置されているプレイヤーの数 
    public const string VARIABLE_INPLAY_UNIT_ME_COUNT = "INPLAY_UNIT_ME_COUNT";// 配置されているビギナーのユニット数 
    public const string VARIABLE_INPLAY_UNIT_OP_COUNT = "INPLAY_UNIT_OP_COUNT";// 配置されているプレイヤーのユニット数
    public const string VARIABLE_CLASS_ME_LIFE = "CLASS_ME_LIFE";
    public const string VARIABLE_CLASS_OP_LIFE = "CLASS_OP_LIFE";

    private IEnumerable<SkillFilterCreator.ContentInfo> m_contentInfos;
    /// <summary>
    /// Holds at most one value per variable name; filled by SetVariable and emptied by
    /// ClearVariable.
    /// </summary>
    private readonly Dictionary<string, string> m_variableDictionary = new Dictionary<string, string>();

    private SkillFilterVariable m_filterVariable;

    public SkillOptionValue(string text)
    {
        // Parsed once here; every later lookup scans this sequence instead of the raw text.
        m_contentInfos = SkillCreator.ParseContentInfos(text);
    }

    /// <summary>
    /// フィルター可変引数のセットアップ
    /// </summary>
    public void SetupFilterVariable(BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, IReadOnlyBattleCardInfo ownerCardInfo)
    {
        m_filterVariable = new SkillFilterVariable(playerInfoPair, pastPlayerInfoPair, ownerCardInfo);
    }

    /// <summary>
    /// 可変引数を設定
    /// </summary>
    public void SetVariable(string variableName, string value)
    {
        try
        {
            // Removing first turns Add into a replace, so setting a name twice keeps the newer
            // value; the catch only sees other failures, such as a null name.
            m_variableDictionary.Remove(variableName);
            m_variableDictionary.Add(variableName, value);
        }
        catch
        {
            Cute.Toolbox.DebugManager.Log("Variable name \"" + variableName + "\" is already entered in the dictionary. (value \"" + value + "\")",
                                 Cute.DebugManager.LOG_LEVEL.VERY_HIGH);
        }
    }

    /// <summary>
    /// 可変引数を解除
    /// </summary>
    public void ClearVariable()
    {
        m_variableDictionary.Clear();
    }

    public int GetInt(string optionName, int? defaultValue = null)
    {
        // Turns the number into text so GetString can fall back on it, e.g. 3 becomes "3"; with no
        // default it stays null, so a missing option is logged.
        string def = (defaultValue != null ? "" + defaultValue : null);
        string str = GetString(optionName, def);
        // A missing option with no default comes back empty and yields 0.
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        try
        {
            return ParseInt(str);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Option name \"" + optionName + "\" value parse error : \"" + str + "\" " + e);
            // On a parse failure returns the given default, or 0 when none was given.
            return defaultValue.GetValueOrDefault();
        }
    }

    /// <summary>
    /// オプションの中身は"[タグ名1]:[パラメータ], [タグ名2]:[パラメータ]..."で作られている規格上、
    /// 引数で渡されたタグ名の中身を見に行く。ない場合は引数defaultValueを返す
    /// </summary>
    public string GetString(string optionName, string defaultValue = null)
    {
        // SingleOrDefault throws if two entries share the same name.
        SkillFilterCreator.ContentInfo ci = m_contentInfos.SingleOrDefault(c => c.Name == optionName);
        if (ci == null)
        {
            // An empty default counts as none, so the error is logged and an empty string
            // returned.
            if (string.IsNullOrEmpty(defaultValue))
            {
                UnityEngine.Debug.LogError("Option name \"" + optionName + "\" is not found.");
                return string.Empty;
            }
            return defaultValue;
        }

        return GetVariableValue(ci.Value);
    }
    public int ParseInt(string expression)
    {
        int result;
        if (int.TryParse(expression, out result))
        {
            return result;
        }

        // Splits at the first operator only, and each side is parsed again, so the right side
        // groups on its own: "2*3+4" gives 2*(3+4) = 14, not 10. A bare literal such as "-5" was
        // already handled by TryParse.
        int operatorIndex = expression.IndexOfAny("+-*/".ToCharArray());
        if (operatorIndex < 0)
        {
            string strValue = GetVariableValue(expression);
            return int.Parse(strValue);
        }
        string exp1 = expression.Substring(0, operatorIndex);
        string exp2 = expression.Substring(operatorIndex + 1);
        string strValue1 = GetVariableValue(exp1);
        string strValue2 = GetVariableValue(exp2);
        char op = expression[operatorIndex];
        int value1 = ParseInt(strValue1);
        int value2 = ParseInt(strValue2);
        switch (op)
        {
            case '+':
                return value1 + value2;

            case '-':
                return value1 - value2;

            case '*':
                return value1 * value2;

            case '/':
                // Integer division truncates toward zero, so 7/2 gives 3; a zero divisor throws,
                // which GetInt catches.
                return value1 / value2;
        }
        throw new Exception();
    }

    public bool IsRefVariable(string variableName)
    {
        // True only for names set since the last ClearVariable.
        return m_variableDictionary.ContainsKey(variableName);
    }

    /// <summary>
    /// 旧を新へ
    /// </summary>
    private string ConvertNewVariableName(string name)
    {
        // Without battle state attached, names are returned unchanged.
        if (m_filterVariable == null)
        {
            return name;
        }

        switch (name)
        {
            // CHARGE_COUNT is the only name given a new form; all others pass through.
            case VARIABLE_CHARGE_COUNT:
                return "{self.charge_count}";
        }
        return name;
    }
}
