/*
 * Sends the battle menu button's press and the turn end button's click to the shared
 * ButtonControl, and exposes the serialized battery object as read-only.
 */
using UnityEngine;
using Wizard;

public class BattleUIContainer : MonoBehaviour
{
    [SerializeField]
    public BattleButtonControl ButtonControl;
    [SerializeField]
    private WizardUIButton BattleMenuBtn;
    [SerializeField]
    private UIButton TurnEndBtn;
    [SerializeField]
    private GameObject _battery;
    public GameObject Battery
    {
        get { return _battery; }
    }

    void Start()
    {
        // バトルメニューボタン
        BattleMenuBtn.onPress.Clear();
        BattleMenuBtn.onPress.Add(new EventDelegate(() => ButtonControl.OnPressMenuBtn()));

        // ターン終了ボタン
        TurnEndBtn.onClick.Clear();
        TurnEndBtn.onClick.Add(new EventDelegate(() => ButtonControl.OnPressTurnEnd()));
    }
}
