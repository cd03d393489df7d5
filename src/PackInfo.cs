using System.Collections.Generic;
using Wizard;

/// <summary>
/// パック情報を格納する
/// </summary>
public class PackInfo : HeaderData
{
    /// <summary>
    /// パック情報リスト
    /// </summary>
    public List<PackConfig> dataList { get { return m_dataList; } }

    /// <summary>
    /// パック情報リスト
    /// </summary>
    private List<PackConfig> m_dataList = new List<PackConfig>();
}
