/*
 * The gift box view (ViewScene.Mail). The home page sends MailTopTask and opens it: one row per gift of
 * Data.MailTop (message, reward, date, time left to receive it) with a receive button, a receive-all button
 * and a tab for the received history. Receiving sends MailReadTask, which lists the box again; the rewards
 * that came are shown in a dialog.
 */
using System.Collections.Generic;
using Cute;
using LitJson;
using UnityEngine;
using Wizard;

public class Mail : UIBase
{
	[SerializeField]
	private UIScrollView _scrollView;
	// Row template: labels 0 message, 1 reward, 2 date; buttons 0 receive; TimeLeftUpdate and MailStatus on it.
	[SerializeField]
	private NguiObjs _mailItem;
	[SerializeField]
	private UIButton _receiveAllButton;
	[SerializeField]
	private UIButton _historyButton;
	[SerializeField]
	private UILabel _historyLabel;
	[SerializeField]
	private UILabel _emptyLabel;

	private bool _isHistory = false;
	private readonly List<TimeLeftUpdate> _timeLefts = new List<TimeLeftUpdate>();

	/// <summary>
	/// The time left until limitTime (unix seconds) by the server clock of the last MailTopTask, in days, hours or minutes.
	/// </summary>
	public static string GetTimeLeft(long limitTime)
	{
		MailTopTask task = GameMgr.GetIns().GetMailTopTask();
		TimeUtil.TimeLeftParam left = TimeUtil.GetTimeLeft(TimeUtil.ToUnixTime(TimeUtil.GetNowTime(task.ServerTime, task.RequestTime)), limitTime, 0);
		if (left.days > 0)
		{
			return Data.SystemText.Get("Mail_0031", left.days.ToString());
		}
		if (left.hours > 0)
		{
			return Data.SystemText.Get("Mail_0032", left.hours.ToString());
		}
		return Data.SystemText.Get("Mail_0033", left.minutes.ToString());
	}

	public override void onFirstStart()
	{
		base.onFirstStart();
		SystemText text = Data.SystemText;
		UIManager.GetInstance().creatTopBar(gameObject, text.Get("Mail_0001"), UIManager.ViewScene.MyPage);
		_mailItem.gameObject.SetActive(false);
		_receiveAllButton.GetComponentInChildren<UILabel>().text = text.Get("Mail_0003");
		_receiveAllButton.onClick.Add(new EventDelegate(() =>
		{
			Receive(Data.MailTop.data.mail_data_list.ConvertAll(m => m.mail_id.ToString()).ToArray());
		}));
		_historyButton.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
			_isHistory = !_isHistory;
			ShowMails();
		}));
	}

	protected override void onOpen()
	{
		base.onOpen();
		_isHistory = false;
		ShowMails();
		UIManager.GetInstance().OnReadyViewScene();
	}

	public override bool IsUseCommonBackground()
	{
		return true;
	}

	public override void onMove()
	{
		foreach (TimeLeftUpdate timeLeft in _timeLefts)
		{
			timeLeft.UpdateTime();
		}
	}

	/// <summary>
	/// Lists the gifts (or the received history) of Data.MailTop from the row template.
	/// </summary>
	private void ShowMails()
	{
		SystemText text = Data.SystemText;
		Transform list = _scrollView.transform;
		for (int i = list.childCount - 1; i >= 0; i--)
		{
			if (list.GetChild(i).gameObject != _mailItem.gameObject)
			{
				Destroy(list.GetChild(i).gameObject);
			}
		}
		_timeLefts.Clear();
		List<MailData> mails = _isHistory ? Data.MailTop.data.mail_history_list : Data.MailTop.data.mail_data_list;
		foreach (MailData mail in mails)
		{
			NguiObjs row = NGUITools.AddChild(list.gameObject, _mailItem.gameObject).GetComponent<NguiObjs>();
			row.gameObject.name = "Mail" + mail.mail_id;
			row.gameObject.SetActive(true);
			row.labels[0].text = mail.message;
			row.labels[1].text = RewardBase.GetRewardText(new ReceivedReward(RewardJson(mail)));
			row.labels[2].text = mail.create_time;
			MailStatus status = row.GetComponent<MailStatus>();
			status.MailID = mail.mail_id;
			status.MailFormatType = MailStatus.MailType.PRESENT;
			status.MailStatusType = _isHistory ? MailStatus.MailStatsType.STATE_READ : MailStatus.MailStatsType.STATE_NOREAD;
			status.LimitType = mail.limit_type;
			row.buttons[0].GetComponentInChildren<UILabel>().text = text.Get("Mail_0002");
			row.buttons[0].gameObject.SetActive(!_isHistory);
			row.buttons[0].onClick.Add(new EventDelegate(() => Receive(new string[] { status.MailID.ToString() })));
			if (!_isHistory)
			{
				TimeLeftUpdate timeLeft = row.GetComponent<TimeLeftUpdate>();
				timeLeft.mailData = mail;
				_timeLefts.Add(timeLeft);
			}
		}
		_scrollView.ResetPosition();
		_emptyLabel.text = mails.Count == 0 ? text.Get(_isHistory ? "Mail_0007" : "Mail_0005") : string.Empty;
		_historyLabel.text = text.Get(_isHistory ? "Mail_0001" : "Mail_0004");
		_receiveAllButton.isEnabled = !_isHistory && mails.Count > 0;
		onMove();
	}

	private static JsonData RewardJson(MailData mail)
	{
		JsonData data = new JsonData();
		data["reward_type"] = mail.reward_type;
		data["reward_detail_id"] = mail.reward_id;
		data["reward_number"] = mail.reward_count;
		return data;
	}

	/// <summary>
	/// Receives the gifts by id (MailReadTask), then shows what came and the box again.
	/// </summary>
	private void Receive(string[] mailIds)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		MailReadTask task = new MailReadTask(MailReadTask.MAIL_READ);
		task.SetParameter(mailIds, MailReadTask.MAIL_READ);
		StartCoroutine(Toolbox.NetworkManager.Connect(task, OnReceive, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void OnReceive(NetworkTask.ResultCode code)
	{
		// MailReadTask has already taken the currency counts from the answer.
		UIManager.GetInstance().UpDateCrystalNum();
		UIManager.GetInstance().UpDateRupyNum();
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(Data.SystemText.Get("Mail_0006"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
		NGUITools.AddMissingComponent<ReceiveReward>(gameObject).ShowReadDialog(Data.ReadMail.data.total_recieve_count_list, null, gameObject, dialog, null);
		ShowMails();
	}
}
