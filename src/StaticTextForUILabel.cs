/*
 * At Start, sets the UILabel on this GameObject to the system text for m_textID, and does nothing
 * if there is no label.
 */
using UnityEngine;

public class StaticTextForUILabel : MonoBehaviour 
{
	[SerializeField]
	private string m_textID = string.Empty;

	void Start () 
	{
		UILabel parentLabel = GetComponent<UILabel>();
		if (parentLabel)
		{
			parentLabel.text = Wizard.Data.SystemText.Get (m_textID);
		}
	}
}
