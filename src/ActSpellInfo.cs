/*
 * On Start, fills the title label with the system text stored under key Battle_0118.
 */
using static Wizard.Data;
using UnityEngine;

public class ActSpellInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel TitleLabel;
	// Use this for initialization
	void Start()
	{
		TitleLabel.text = SystemText.Get("Battle_0118");
	}
}
