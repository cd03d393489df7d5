// RoomDialog.cs

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queues dialogs so that only one is shown at a time. Created dialogs are pushed hidden, and
/// DispDialog reveals the most recently pushed one, since the stack is last-in first-out, when no
/// dialog is showing and PermissionDialogCreate is true.
/// </summary>
public class RoomDialog
{
    //現在表示しているダイアログ
    protected DialogBase _nowDispDialog;
    //ダイアログ表示権限
    [HideInInspector]
    public bool PermissionDialogCreate = true;

    //ダイアログを積んでいくためのスタック
    protected Stack<DialogBase> DialogStack = new Stack<DialogBase>();


    /// <summary>ダイアログ CommonDialogの参照</summary>
    protected DialogBase _dialogCommon { get; set; }

    /// <summary>
    /// CommonDialogの生成.
    /// </summary>
    public DialogBase CreateDialog(string title, string msg, GameObject setObject = null)
    {
        // Closing first means only the latest common dialog is tracked; the previous one is closed
        // before the reference is replaced.
        CloseDialog();
        _dialogCommon = UIManager.GetInstance().CreateDialogClose(false);

        _dialogCommon.SetTitleLabel(title);
        // A null message leaves the text unset, so a dialog can carry only a title plus setObject
        // as its body.
        if (msg != null)
        {
            _dialogCommon.SetText(msg, false);
        }
        if (setObject != null)
        {
            _dialogCommon.SetObj(setObject);
        }
        // Every common dialog gets the single OK button layout, whatever its content.
        _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        PushDialogStack(_dialogCommon);

        return _dialogCommon;
    }

    /// <summary>
    /// ダイアログスタックにプッシュする.
    /// </summary>
    public void PushDialogStack(DialogBase inDialog)
    {
        DialogStack.Push(inDialog);
        // Pushed dialogs start hidden and become visible only when DispDialog pops them.
        inDialog.SetDisp(false);
    }

    /// <summary>
    /// CommonDialogのクローズ.
    /// </summary>
    public void CloseDialog()
    {
        // Does nothing until CreateDialog has run at least once.
        if (_dialogCommon != null)
        {
            _dialogCommon.Close();
        }
    }

    /// <summary>
    /// ダイアログの表示.
    /// </summary>
    public void DispDialog()
    {
        //表示権限がある場合かつ
        //現在ダイアログを表示しておらず、かつ表示するダイアログがある場合
        if (PermissionDialogCreate == true
            && _nowDispDialog == null && DialogStack.Count != 0)
        {
            //DialogStack.Countが0=空っぽならDialogStack.Popしないように制御を入れる
            _nowDispDialog = DialogStack.Pop();
            //表示
            _nowDispDialog.SetDisp(true);
        }
    }
}
