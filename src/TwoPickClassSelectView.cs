/*
 * Inspector-assigned references to the class select screen's title, class entries, choice panel
 * and description label, decide-button effects, and the decide and background buttons, read by
 * TwoPickClassSelectBase.
 */
using Cute;
using UnityEngine;
//using Cute.Data;
using UnityEngine.UI;
using Cute.UI;

public class TwoPickClassSelectView : MonoBehaviour
{ 
	[SerializeField]
	public NguiObjs TitleObj;
	[SerializeField]
    public NguiObjs[] ClassObjs;

	[SerializeField]
    public GameObject ChoiceBaseObject;
	[SerializeField]
    public UILabel ChoiceClassInfoLabel;
	[SerializeField]
	public GameObject DecideButtonEffectObject;
	[SerializeField]
	public GameObject DecideButtonWaitEffectObject;
	[SerializeField]
    public UIButton DecideButton;
    [SerializeField]
    public UIButton ImageButton;

}
