/*
 * Drives the two-pick arena entry screen. On enable it waits for an outside network task to set
 * is_TaskEnd, then fills labels, rebinds the join, resume and reward buttons, and starts loading
 * the main image that matches whether the player has already joined. The reward button runs a
 * reward-info request; its callback loads ticket thumbnails and then opens the reward dialog.
 * Every asset path requested for loading is kept in LoadFileList so that OnDisable can release
 * them as one group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Wizard;
using Wizard.Scripts;
using Wizard.Scripts.Network;
using Wizard.Scripts.Network.Task.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData;
using Wizard.Scripts.Network.Data.TaskData.Arena;
using Wizard.Scripts.Category;
using static Cute.Toolbox;
using Gsc.Network.NetMsg;

public class TwoPickIn : MonoBehaviour {
	[SerializeField]
	private UILabel[] labels;

    [SerializeField]
    private GameObject TwoPickInDialog;

    [SerializeField]
    private UIButton ButtonIn;
    [SerializeField]
    private UIButton ButtonResume;
    [SerializeField]
    private UIButton ButtonPresent;

    [SerializeField]
    private GameObject RewardDialogObject;

    [SerializeField]
    private UITexture MainImage;

    private List<string> LoadFileList;

    private const int NET_TASK_TWOPICK_MODE = 1;
    private const string JOIN_MAIN_IMAGE_NAME     = "2pick_home_reward_view_01";
    private const string NOT_JOIN_MAIN_IMAGE_NAME = "2pick_home_reward_view_02";

    /// <summary>
    /// Set elsewhere when the screen's network task finishes; _InitCoroutine polls it before it
    /// touches arena data.
    /// </summary>
    public static bool is_TaskEnd { get; set; }

	/// <summary>
	/// Number of win keys (0 to 4) that LoadRewardFile scans for ticket thumbnails.
	/// </summary>
	public const int MAX_WIN_NUM  = 5;

    private void OnEnable()
    {
        // The coroutine runs on the UIManager instance, so it keeps going even if this object is
        // disabled; the wait loop checks for that itself.
        UIManager.GetInstance().StartCoroutine(_InitCoroutine());
    }

    private IEnumerator _InitCoroutine()
    {
        while (is_TaskEnd == false)
        {
            // 通信出来てないから終了待ち
            yield return null;
            // Stops waiting once this component is no longer active, so a hidden screen is never
            // set up.
            if (!isActiveAndEnabled)
            {
                yield break;
            }
        }

        var text = Data.SystemText;
        var labelTbl = new string[] { "Arena_0002", "Arena_0020", "Arena_0024", "Arena_0034" };
        // Labels are paired with keys by index, and anything beyond the shorter array is left out.
        for (int i = 0; i < Mathf.Min(labels.Length, labelTbl.Length); i++) {
            labels[i].text = text.Get(labelTbl[i]);
        }

        // Clearing first keeps repeated enables from stacking duplicate handlers.
        ButtonIn.onClick.Clear();
        ButtonIn.onClick.Add(new EventDelegate( () =>
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);

            dialog.SetSize( DialogBase.Size.M );
            dialog.SetTitleLabel(text.Get("Dia_Arena_001_Title"));
            GameObject instObj = Instantiate(TwoPickInDialog);
            TwoPickInDialog twoPickInDialog = instObj.GetComponent<TwoPickInDialog>();
            // Gives the inner dialog a reference to the outer dialog, so it can close it when the
            // player confirms entry.
            twoPickInDialog.ParentDialog = dialog;
            dialog.SetObj(instObj.gameObject);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
        }));

        ButtonResume.onClick.Clear();
        ButtonResume.onClick.Add(new EventDelegate( () =>
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            // 再戦確認ダイアログ作成
            dialog.SetTitleLabel(text.Get("Arena_0024"));
            dialog.SetText(text.Get("Arena_0025", new string[] {text.Get("Arena_0002")}), false);
            // Confirming closes this dialog and switches to the two-pick scene.
            dialog.onPushButton1 = () =>
            {
                dialog.CloseWithoutSelect();
                UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.TwoPick, null);
            };
            dialog.SetButtonLayout( DialogBase.ButtonLayout.BlueBtn_CancelBtn );
            dialog.SetButtonText( text.Get( "Dia_Arena_002_Button" ) );
            dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;
            // Mode and pay type are set when the dialog is built, before the player confirms; NONE
            // means resuming without paying.
            TwoPickUI.mode = TwoPickUI.eARENA_MODE.TWOPICK;
            TwoPickUI.payType = TwoPickUI.eARENA_PAY.NONE;
        }));

        ButtonPresent.onClick.Clear();
        ButtonPresent.onClick.Add(new EventDelegate( () =>
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // 報酬確認通信
            RewardInfoTask task = new RewardInfoTask();

            task.SetParameter();
            // LoadRewardFile runs as the result callback.
            StartCoroutine(NetworkManager.Connect(task, new System.Action<Cute.NetworkTask.ResultCode>(LoadRewardFile), null, null, true ));
        }));

		bool isJoin = Data.ArenaActiveList.dataArray[0].isJoin;
        // Exactly one of the join and resume buttons is shown.
        ButtonIn.gameObject.SetActive(!isJoin);
        ButtonResume.gameObject.SetActive(isJoin);

        // A fresh list is created on each enable, and OnDisable releases what it holds.
        LoadFileList = new List<string>();

        // メインイメージ読み込み
        if (isJoin)
        {
            LoadFileList.Add(ResourcesManager.GetAssetTypePath(JOIN_MAIN_IMAGE_NAME, Cute.ResourcesManager.AssetLoadPathType.Arena));
        }
        else
        {
            LoadFileList.Add(ResourcesManager.GetAssetTypePath(NOT_JOIN_MAIN_IMAGE_NAME, Cute.ResourcesManager.AssetLoadPathType.Arena));
        }

        UIManager.GetInstance().StartCoroutine(ResourcesManager.LoadAssetGroupAsync(LoadFileList, SetMainImage, true));
    }

    /// <summary>
    /// Runs after the asset group load finishes. It re-reads isJoin rather than reusing the value
    /// that chose what was loaded.
    /// </summary>
    protected void SetMainImage()
    {
        string path;
        if (Wizard.Data.ArenaActiveList.dataArray[0].isJoin)
        {
            path = ResourcesManager.GetAssetTypePath(JOIN_MAIN_IMAGE_NAME, Cute.ResourcesManager.AssetLoadPathType.Arena, true);
        }
        else
        {
            path = ResourcesManager.GetAssetTypePath(NOT_JOIN_MAIN_IMAGE_NAME, Cute.ResourcesManager.AssetLoadPathType.Arena, true);
        }
        MainImage.mainTexture = ResourcesManager.LoadObject<Texture>(path, true);
    }

    protected void LoadRewardFile(Cute.NetworkTask.ResultCode in_ResultCode)
    {
        List<string> LocalLoadFileList = new List<string>();

        var list = Wizard.Data.TwoPickInfo.rewardInfo.rewardList;

        // Only ticket rewards need a texture file. A path already in LoadFileList is skipped, so
        // pressing the button again loads nothing new. Each new path also goes into LoadFileList
        // so that OnDisable releases it.
        for (int i = 0; i < MAX_WIN_NUM; i++)
        {
            for (int j = 0; j < list[i].Count; j++)
            {
                if (list[i][j].item.id == Item.Id.Ticket)
                {
                    string path = ResourcesManager.GetAssetTypePath(list[i][j].item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item);
                    if ( LoadFileList.Contains(path) == false )
                    {
                        LocalLoadFileList.Add(path);
                        LoadFileList.Add(path);
                    }
                }
            }
        }

        StartCoroutine(ResourcesManager.LoadAssetGroupAsync(LocalLoadFileList, CreateRewardDialog, true));
    }

    /// <summary>
    /// Only the frame, title and OK button are set here; the content is whatever the
    /// RewardDialogObject prefab builds.
    /// </summary>
    protected void CreateRewardDialog()
    {
        var text = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);

        dialog.SetSize( DialogBase.Size.M );
        dialog.SetTitleLabel(text.Get("Arena_0033"));
        GameObject instObj = Instantiate(RewardDialogObject);
        dialog.SetObj(instObj);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
    }

    private void OnDisable()
    {
        // Releases the main image and any ticket thumbnails added by LoadRewardFile.
        ResourcesManager.RemoveAssetGroup(LoadFileList);
    }
}
