/*
 * The fixed texts on the home page's menu card panels. While the first-visit guide locks the practice panel,
 * its progress text is drawn in the disabled colour.
 */
using UnityEngine;

public class MyPageCardPanelStaticTexts : MonoBehaviour
{
	[SerializeField]
	private UILabel m_PracticeText;
	[SerializeField]
	private Color m_EnableColor = Color.white;
	[SerializeField]
	private Color m_DisableColor = Color.grey;

	/// <summary>
	/// Draws the practice progress text in the colour of a pressable (true) or locked (false) panel.
	/// </summary>
	public void ChangeColorPracticeText(bool isEnable)
	{
		m_PracticeText.color = isEnable ? m_EnableColor : m_DisableColor;
	}
}
