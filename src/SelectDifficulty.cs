/*
 * Runs a story difficulty picker. Awake gathers the difficulty buttons, fills their captions and
 * creates three empty action slots. Other code then registers an action for each slot through
 * SetButtonActions. A click finds the button's position in the list and runs the action stored at
 * that position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectDifficulty : MonoBehaviour
{
    public NguiObjs DifficultyObjs;
    public List<System.Action> buttonActions;
    protected List<GameObject> difficulties; // アクセスしやすいように

    private List<string> LABEL_DIFFICULTIES = new List<string>() { "Story_0024", "Story_0025", "Story_0026" };

    private void Awake()
    {
        // アタッチされている二つを変数に突っ込む
        DifficultyObjs = this.gameObject.GetComponent<NguiObjs>();

        difficulties = DifficultyObjs.objs.ToList<GameObject>();
        // Each slot lines up with one caption key; a slot that is still null makes a click do
        // nothing except play the sound.
        buttonActions = new List<System.Action> { null, null, null }; // とりあえず初期値

        // テキストのセット
        var textData = Wizard.Data.SystemText;
        for (int i = 0; i < difficulties.Count(); i++)
        {
            DifficultyObjs.labels[i].text = textData.Get(LABEL_DIFFICULTIES[i]);
        }
        // Index 3 is the extra label after the three difficulty captions.
        DifficultyObjs.labels[3].text = textData.Get("Story_0023");

        }

    // ボタンを押した時のアクション
    public void OnClickDifficulty(GameObject g)
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);

        // The button's index in the NguiObjs objects list selects which action runs.
        var i = difficulties.IndexOf(g); // 何番目か探す
        this.buttonActions.ElementAt(i)?.Invoke();
    }

    // 行動をセットする
    public void SetButtonActions(int index, System.Action method)
    {
        this.buttonActions[index] = method;
    }

    public int AILevel { get; private set; }


}
