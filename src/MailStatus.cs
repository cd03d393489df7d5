using UnityEngine;

public class MailStatus : MonoBehaviour
{
	public MailStatus()
	{
	}

	//メールの状態
	public MailStatsType MailStatusType{
		get;
		set;
	}

	//メール種類
	public MailType MailFormatType{
		get;
		set;
	}

	//メールID
	public int MailID{
		get;
		set;
	}

	//相手のタイプ
	public int LimitType{
		get;
		set;
	}

	public enum MailStatsType
	{
		STATE_NOREAD,  //まだ読んでいない
		STATE_READ,    //読んでいる
		STATE_PROTECT,  //保護中
		STATE_DELETED  //消去する
	}

	public enum MailType
	{
		//ダーミー
		NONE,
		//プレゼント
		PRESENT,
		//フレンドメッセージ
		FRIEND,
		//お知らせ
		MESSAGE,
		//救援依頼
		REQUEST,
		//プレゼント一括受領
		PRESENTALL
	}
}
