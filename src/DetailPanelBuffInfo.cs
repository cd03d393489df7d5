/*
 * Holds serialized labels for a character name and its buff text; SetLabel fills both labels, and
 * GetLabel returns only the buff label.
 */
using UnityEngine;

public class DetailPanelBuffInfo : MonoBehaviour {
    //キャラ名
    [SerializeField]
    UILabel m_charName;
    //効果
    [SerializeField]
    UILabel m_buff;

    public void SetLabel(string charName, string buff)
    {
        m_charName.text = charName;
        m_buff.text = buff;
    }

    public UILabel GetLabel()
    {
        return m_buff;
    }
}
