/*
 * Collects a room number from a digit keypad into a row of label slots. Each digit button's
 * GameObject name is the digit written into the next slot, and JoinNums rebuilds InputRoomID from
 * the filled slots. CurrentDialogBase.SetButtonDisable gets false as its first argument only once
 * all positions are filled, and true again after a clear.
 */
using UnityEngine;

public class RoomIDInput : MonoBehaviour
{
    private const string BrankText = "_";
    [SerializeField] UILabel[] m_InputArea;//入力エリア
    [SerializeField] UIButton[] m_InputBtns;//数値入力ボタン
    [SerializeField] UIButton m_InputClearBtn;//クリアボタン
    private UIButton m_InputOKBtn;//入力ボタン

    private int InputIndex;
    private int InputIndexMAX = 4;
    public DialogBase CurrentDialogBase;

    [HideInInspector]
    public int InputRoomID { get; set; }

    public void InitInputRoomID()
    {
        InputIndex = 0;
        InputRoomID = 0;
        for (int i = 0; i < m_InputBtns.Length; i++)
        {
            UIEventListener.Get(m_InputBtns[i].gameObject).onClick += InputNum;
        }
        for (int i = 0; i < m_InputArea.Length; i++)
        {
            m_InputArea[i].text = BrankText;
        }
        UIEventListener.Get(m_InputClearBtn.gameObject).onClick += ClearNum;
        // Deferred by Invoke so SetButtonDisable runs on a later frame rather than inside this
        // call.
        Invoke("SetButtonEnabled", 0.01f);
    }
    private void SetButtonEnabled()
    {
        CurrentDialogBase.SetButtonDisable(true, false, false, false);
    }

    public void InputNum(GameObject g)
    {
        // Slots 0 through InputIndexMAX are written, so m_InputArea needs InputIndexMAX + 1
        // labels.
        if (InputIndex <= InputIndexMAX)
        {
            string tmpName = g.name;
            m_InputArea[InputIndex].text = tmpName;
            JoinNums();
            InputIndex++;
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
            if (InputIndex > InputIndexMAX)
            {
                CurrentDialogBase.SetButtonDisable(false, false, false, false);
            }
        }
    }
    public void ClearNum(GameObject g)
    {
        // Removes only the last digit; InputRoomID keeps its old value until the next InputNum.
        if (InputIndex > 0)
        {
            InputIndex--;
            m_InputArea[InputIndex].text = BrankText;
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
            CurrentDialogBase.SetButtonDisable(true, false, false, false);
        }
    }

    void JoinNums()
    {
        string tmp = string.Empty;
        for (int i = 0; i < m_InputArea.Length; i++)
        {
            if (m_InputArea[i].text == BrankText)
                break;

            tmp += m_InputArea[i].text;
        }
        // Stops at the first blank slot: slots "1", "2", "3", "_" give 123.
        InputRoomID = int.Parse(tmp);
    }
}
